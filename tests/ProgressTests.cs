/*
 * Checks GameRecord saving and progress rules, SceneNavigator's scene choices, the back key
 * handled by SceneBaseController and DialogManager, and the dispatch rules of Reg.EventDispatcher.
 * Saving is checked by calling Save and ResetWorld, installing a new DefaultAPI, and reading the
 * values back. The dispatcher tests show three rules: listeners are matched by their event
 * parameter type, adding a listener twice has no extra effect, and changes made during a dispatch
 * take effect on the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Name of the active scene, read again at each use.
    /// </summary>
    private static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    [Fact]
    public void CoinsStarsWinsAndCurrentLevelAreSavedAcrossARestart()
    {
        List<int> counts = new List<int>();
        // Each coin change dispatches CoinCountChanged with the new total.
        Reg.EventDispatcher.AddEventListener<AppEvent<int>>(AppEventType.CoinCountChanged, e => counts.Add(e.Data));
        GameRecord.AddCoin(50);
        GameRecord.SubCoin(20);
        // Subtracting more than the balance stops at 0, as the third event shows.
        GameRecord.SubCoin(100);
        GameRecord.AddCoin(70);
        Assert.Equal(new[] { 50, 30, 0, 70 }, counts);

        GameRecord.SetStarsInLevel(1, 2);
        GameRecord.SetStarsInLevel(2, 3);
        // Level 1 ends at 3 stars, so the total after the restart is 3 + 3 = 6.
        GameRecord.SetStarsInLevel(1, 3);
        GameRecord.Win(2);
        // Winning a lower level after level 2 keeps MaxPassedLevel at 2.
        GameRecord.Win(1);
        GameRecord.SetCurrentLevel(13);
        GameRecord.Save();
        Assert.Contains("RecordFirstWin", Log);

        // Everything below is read after ResetWorld and a new DefaultAPI, so it reflects what Save
        // stored.
        ResetWorld();
        Reg.PlatformAPI = new DefaultAPI();
        Assert.Equal(70, GameRecord.CoinCount);
        Assert.Equal(3, GameRecord.GetStarsInLevel(1, 0));
        Assert.Equal(6, GameRecord.GetStarsCollected());
        Assert.Equal(2, GameRecord.MaxPassedLevel);
        Assert.Equal(13, GameRecord.CurrentLevel);
        // Level 13 is the third level of chapter 2 (11-20), and level ordinals count from 0, hence
        // 2 and 2.
        Assert.Equal(2, GameRecord.CurrentChapterOrdinal);
        Assert.Equal(2, GameRecord.CurrentLevelOrdinal);
    }

    [Fact]
    public void MaxAvailableLevelStopsAtTheLastOpenedChapterAndTheLevelCount()
    {
        Assert.Equal(1, GameRecord.MaxAvailableLevel);
        GameRecord.Win(10);
        // Chapter 2 needs 20 stars, so winning level 10 stops the maximum at 10 and chapter 2 is
        // the first locked one.
        Assert.Equal(10, GameRecord.MaxAvailableLevel);
        Assert.Equal(2, GameRecord.GetFirstLockedChapterInfo().ID);

        // Seven levels at 3 stars give 21, enough for chapter 2, so level 11 opens.
        for (int level = 1; level <= 7; level++)
        {
            GameRecord.SetStarsInLevel(level, 3);
        }
        Assert.Equal(11, GameRecord.MaxAvailableLevel);
        // Chapter 3 needs 40 stars, so with 21 the maximum stops at 20.
        GameRecord.Win(20);
        Assert.Equal(20, GameRecord.MaxAvailableLevel);

        // 120 × 3 = 360 stars open every chapter, and the maximum stops at the level count, 120,
        // rather than 121.
        for (int level = 8; level <= 120; level++)
        {
            GameRecord.SetStarsInLevel(level, 3);
        }
        GameRecord.Win(120);
        Assert.Equal(120, GameRecord.MaxAvailableLevel);
        Assert.Null(GameRecord.GetFirstLockedChapterInfo());
    }

    [Fact]
    public void NavigatorLoadsScenesWithinTheirBoundsAndGoesBackByScene()
    {
        Reg.PlatformAPI = new TestPlatform { Config = PlatformTests.Config };
        // With the test config, ordinal 2 is level 3, and CurrentLevel stores the ordinal.
        SceneNavigator.GotoLevel(2);
        Assert.Equal("Level3", Scene);
        Assert.Equal(2, GameRecord.CurrentLevel);
        // An ordinal past the last level falls back to ordinal 1, level 5; a challenge number out
        // of range goes to ChallengeLevel1.
        SceneNavigator.GotoLevel(121);
        Assert.Equal("Level5", Scene);
        Assert.Equal(1, GameRecord.CurrentLevel);

        SceneNavigator.GotoChallengeLevel(2);
        Assert.Equal("ChallengeLevel2", Scene);
        SceneNavigator.GotoChallengeLevel(3);
        Assert.Equal("ChallengeLevel1", Scene);

        SceneNavigator.GotoLevelList(1);
        Assert.Equal("LevelList", Scene);
        Assert.Equal(0, GameRecord.CurrentLevelOrdinal);
        SceneNavigator.GotoLevelList(2);
        Assert.Equal((2, 1), (GameRecord.CurrentChapterOrdinal, GameRecord.CurrentLevelOrdinal));

        Reg.videoRecordStatus = true;
        // Each pair is a scene and where GoBack leads from it; going back also clears the record
        // flag set above.
        foreach (string[] step in new[] { new[] { "Level3", "LevelList" }, new[] { "LevelList", "ChapterList" }, new[] { "ChapterList", "Home" }, new[] { "Settings", "Home" } })
        {
            SceneManager.LoadScene(step[0]);
            SceneNavigator.GoBack();
            Assert.Equal(step[1], Scene);
        }
        Assert.False(Reg.videoRecordStatus);
    }

    [Fact]
    public void BackKeyClosesTheTopDialogElseGoesBack()
    {
        SceneManager.LoadScene("LevelList");
        Host.Build("{\"type\":\"SceneBaseController\"}");
        DialogManager.Instance.ShowDialog(DialogType.PromptDialog, new PromptDialogContext("a", "b"));
        DialogManager.Instance.ShowDialog(DialogType.PromptDialog, new PromptDialogContext("c", "d"));
        Host.RunFrames(1);

        // Escape closes only the top dialog, titled "c", and leaves "a" showing.
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(1);
        Assert.True(DialogManager.Instance.IsDialogShowing());
        Assert.Equal("a", Field<UnityEngine.UI.Text>(Object.FindObjectOfType<PromptDialog>(), "titleText").text);
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(1);
        Assert.False(DialogManager.Instance.IsDialogShowing());
        Assert.Equal("LevelList", Scene);

        // With no dialog left, Escape goes back from LevelList to ChapterList.
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(1);
        Assert.Equal("ChapterList", Scene);
    }

    [Fact]
    public void ListenersGetTheEventsTheirParameterTypeAccepts()
    {
        List<string> got = new List<string>();
        AppEventListener<AppEvent> any = e => got.Add("any");
        Reg.EventDispatcher.AddEventListener(AppEventType.GoBack, any);
        // The second add has no effect: every dispatch below calls any at most once.
        Reg.EventDispatcher.AddEventListener(AppEventType.GoBack, any);
        Reg.EventDispatcher.AddEventListener<AppEvent<int>>(AppEventType.GoBack, e => got.Add("int" + e.Data));
        Reg.EventDispatcher.AddEventListener<AppEvent<string, int>>(AppEventType.GoBack, e => got.Add(e.First + e.Second));

        // The plain listener gets all three GoBack events, the int one only the int event and the
        // string-int one only the two-value event. Restart has no listener, and one removal stops
        // any for good.
        Reg.EventDispatcher.DispatchEvent(AppEventType.GoBack);
        Reg.EventDispatcher.DispatchEventWith(AppEventType.GoBack, 7);
        Reg.EventDispatcher.DispatchEvent(new AppEvent<string, int>(AppEventType.GoBack, "s", 2));
        Reg.EventDispatcher.DispatchEventWith(AppEventType.Restart, 1);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.GoBack, any);
        Reg.EventDispatcher.DispatchEvent(AppEventType.GoBack);

        Assert.Equal(new[] { "any", "any", "int7", "any", "s2" }, got);
    }

    [Fact]
    public void ListenerRemovedDuringDispatchIsNotCalledAndOneAddedWaits()
    {
        List<string> got = new List<string>();
        AppEventListener<AppEvent> second = e => got.Add("second");
        AppEventListener<AppEvent> third = e => got.Add("third");
        AppEventListener<AppEvent> first = null;
        // first removes itself and second and adds third while the first Restart dispatch is
        // running.
        first = e =>
        {
            got.Add("first");
            Reg.EventDispatcher.RemoveEventListener(AppEventType.Restart, first);
            Reg.EventDispatcher.RemoveEventListener(AppEventType.Restart, second);
            Reg.EventDispatcher.AddEventListener(AppEventType.Restart, third);
        };
        Reg.EventDispatcher.AddEventListener(AppEventType.Restart, first);
        Reg.EventDispatcher.AddEventListener(AppEventType.Restart, second);

        // second is skipped in that dispatch and third waits for the next one, where it is the
        // only listener left.
        Reg.EventDispatcher.DispatchEvent(AppEventType.Restart);
        Reg.EventDispatcher.DispatchEvent(AppEventType.Restart);

        Assert.Equal(new[] { "first", "third" }, got);
    }
}
