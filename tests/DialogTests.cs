/*
 * Checks DialogManager's stack and the level result and hint dialogs. Dialogs open through Show,
 * their serialized buttons are clicked and time is advanced. The tests then read coins, stars and
 * passed levels from GameRecord, and also check the active scene, the captured log and the calls
 * TestPlatform records. Each test installs its own TestPlatform, which answers no ad loaded unless
 * told otherwise. ResetWorld inside a test stands for a restart, so whatever is still there after
 * it was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DialogTests : GameTest
{
    private readonly TestPlatform platform = new TestPlatform();

    public DialogTests()
    {
        // Installed after GameTest's constructor has put DefaultAPI in place, so this platform
        // records the calls in every test here.
        Reg.PlatformAPI = platform;
        // As the loader would set it at boot.
        Reg.videoSavedPath = platform.GetVideoSavePath();
    }

    private static LevelResultDialog ShowResult(int level, bool win, int star)
    {
        // The current level is set before the dialog opens; the ink of 250 shows up later in the
        // GameCenter request.
        GameRecord.SetCurrentLevel(level);
        var context = new LevelResultDialogContext { Level = level, IsWin = win, Star = star, InkVolumeUsed = 250 };
        return Show<LevelResultDialog>(DialogType.LevelResultDialog, context);
    }

    [Fact]
    public void ManagerStacksReplacesRefusesAndRestoresTheDialogBeneath()
    {
        var opened = new List<DialogType>();
        int cleared = 0;
        // The listeners record each opened dialog type and count cleared events.
        Reg.EventDispatcher.AddEventListener<AppEvent<DialogType>>(AppEventType.DialogOpened, e => opened.Add(e.Data));
        Reg.EventDispatcher.AddEventListener(AppEventType.DialogCleared, e => cleared++);
        DialogManager manager = DialogManager.Instance;

        PromptDialog prompt = Show<PromptDialog>(DialogType.PromptDialog, new PromptDialogContext("Quit?", null));
        HintByCoinDialog hint = Show<HintByCoinDialog>(DialogType.HintByCoinDialog, new HintByCoinDialogContext());
        // Stacking a second dialog hides the first without destroying it.
        Assert.False(prompt.gameObject.activeSelf);
        // Refused while another dialog shows: nothing opens, and Show finds no active prompt.
        Assert.Null(Show<PromptDialog>(DialogType.PromptDialog, new PromptDialogContext("Again", null), DialogShowOption.DONT_SHOW_IF_OTHERS_SHOWING));
        // Replacing destroys the hint dialog on top, while the prompt beneath stays hidden.
        HintReminderDialog reminder = Show<HintReminderDialog>(DialogType.HintReminderDialog, new HintReminderDialogContext(), DialogShowOption.REPLACE_CURRENT);

        Assert.True(hint == null);
        Assert.False(manager.IsDialogShowing(DialogType.HintByCoinDialog));
        Assert.True(manager.IsDialogShowing(DialogType.HintReminderDialog));
        Assert.False(prompt.gameObject.activeSelf);

        // Closing the top reveals the prompt again; the cleared event waits until no dialog is
        // left.
        Assert.True(manager.TryToCloseDialog());
        Assert.True(reminder == null);
        Assert.True(prompt.gameObject.activeSelf);
        Assert.Equal(0, cleared);

        Assert.True(Host.Click(Field<Button>(prompt, "closeButton")));
        Assert.False(manager.IsDialogShowing());
        Assert.Equal(1, cleared);
        // With the stack empty, closing reports false, and the refused prompt is not among the
        // opened types.
        Assert.False(manager.TryToCloseDialog());
        Assert.Equal(new[] { DialogType.PromptDialog, DialogType.HintByCoinDialog, DialogType.HintReminderDialog }, opened);
    }

    [Fact]
    public void WinShowsItsStarsPaysAfterTheIntroAndTheDoubleVideoPaysFiveTimes()
    {
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/AndroidAdBridge"));
        LevelResultDialog dialog = ShowResult(1, true, 2);

        Assert.Equal("Level 1", Field<Text>(dialog, "levelText").text);
        // Two new stars on a first win of level 1 are worth 10 + 20 = 30 coins, and the level
        // already counts as passed once the dialog is shown.
        Assert.Equal("30", Field<Text>(dialog, "amountText").text);
        List<string> stars = Field<List<Star>>(dialog, "stars").ConvertAll(s => Field<Image>(s, "statImage").sprite.name);
        Assert.Equal(new[] { "star_full", "star_full", "star_empty" }, stars);
        Assert.Equal(1, GameRecord.MaxPassedLevel);
        Assert.True(Host.Click(Field<Button>(dialog, "gameCenterButton")));
        // The request carries the local-video flag, the level and the ink used.
        Assert.Equal("GameCenter True 1 250", Assert.Single(platform.Calls, c => c.StartsWith("GameCenter")));

        // The coins land between 3 s and 3.2 s, after the intro.
        Host.RunSeconds(3f);
        Assert.Equal(0, GameRecord.CoinCount);
        Host.RunSeconds(0.2f);
        Assert.Equal(30, GameRecord.CoinCount);

        Button watch = Field<Button>(dialog, "watchVideoBtn");
        // The click is refused until id 7 reports a loaded ad; the reward hides the button and,
        // 1.7 s later, adds five times 30, so 30 + 150 = 180.
        Assert.False(Host.Click(watch));
        AndroidAdBridge.Instance.OnAdLoaded("7");
        Assert.True(Host.Click(watch));
        AndroidAdBridge.Instance.OnAdRewarded("7");
        AndroidAdBridge.Instance.OnAdClosed("7");
        Assert.False(watch.gameObject.activeSelf);
        Host.RunSeconds(1.7f);
        Assert.Equal(180, GameRecord.CoinCount);

        // Next level loads scene Level2 and closes the dialogs; after a restart, the best level,
        // the two stars and the coins are still saved.
        Assert.True(Host.Click(Field<Button>(dialog, "nextLevelBtn")));
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.False(DialogManager.Instance.IsDialogShowing());
        ResetWorld();
        Assert.Equal(1, GameRecord.MaxPassedLevel);
        Assert.Equal(2, GameRecord.GetStarsInLevel(1, 0));
        Assert.Equal(180, GameRecord.CoinCount);
    }

    [Fact]
    public void WinPaysOnlyForStarsAboveTheBestAndClosingEarlyCreditsTheRestOnce()
    {
        // level, stars, coins: 0 to 1 pays 10, 1 to 3 pays 50, no gain nothing, 0 to 2 30, 2 to 3 30, 0 to 3 60, 1 to 2 20.
        int[,] wins = { { 1, 1, 10 }, { 1, 3, 50 }, { 1, 2, 0 }, { 2, 2, 30 }, { 2, 3, 30 }, { 3, 3, 60 }, { 4, 1, 10 }, { 4, 2, 20 } };
        // Each star above the level's best pays its own price (the first 10, the second 20, the
        // third 30), so going from 0 to 3 stars pays 60; the watch button shows only when coins
        // are paid.
        int total = 0;
        for (int i = 0; i < wins.GetLength(0); i++)
        {
            SceneManager.LoadScene("Level" + wins[i, 0]);
            LevelResultDialog dialog = ShowResult(wins[i, 0], true, wins[i, 1]);
            Assert.Equal(wins[i, 2] > 0, Field<Button>(dialog, "watchVideoBtn").gameObject.activeSelf);
            // Back before the intro ends, or while the coins fly.
            Host.RunSeconds(i % 2 * 2f);
            Assert.True(Host.Click(Field<Button>(dialog, "backButton")));
            total += wins[i, 2];
            // Back credits all the coins at once, and the 2 s that follow add none.
            Assert.Equal(total, GameRecord.CoinCount);
            Host.RunSeconds(2f);
            Assert.Equal(total, GameRecord.CoinCount);
        }
        // Back leads to the level list; the best stars are 3 + 3 + 3 + 2 = 11.
        Assert.Equal("LevelList", SceneManager.GetActiveScene().name);
        Assert.Equal(11, GameRecord.GetStarsCollected());
    }

    [Fact]
    public void LossOffersReplayAndAThirtyCoinVideo()
    {
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/AndroidAdBridge"));
        // A loss shows only the fail texts: the win widgets and stars are hidden, there is no next
        // level or game-centre button, and no level counts as passed.
        LevelResultDialog dialog = ShowResult(5, false, 0);

        Assert.Equal("Level 5", Field<Text>(dialog, "failLevelText").text);
        Assert.Equal("30", Field<Text>(dialog, "failAmountText").text);
        Assert.True(Field<Text>(dialog, "failAmountText").gameObject.activeInHierarchy);
        foreach (string win in new[] { "amountText", "levelText", "multiplierText", "winVideoImage", "watchVideoLoading", "coinImage" })
        {
            Assert.False(Field<Component>(dialog, win).gameObject.activeInHierarchy);
        }
        Assert.All(Field<List<Star>>(dialog, "stars"), star => Assert.False(star.gameObject.activeInHierarchy));
        Assert.False(Field<Button>(dialog, "nextLevelBtn").gameObject.activeSelf);
        Assert.False(Field<Button>(dialog, "gameCenterButton").gameObject.activeSelf);
        Assert.Equal(0, GameRecord.MaxPassedLevel);

        AndroidAdBridge.Instance.OnAdLoaded("7");
        // On a loss the video pays 30 once rewarded, without waiting for a close.
        Assert.True(Host.Click(Field<Button>(dialog, "failWatchVideoBtn")));
        AndroidAdBridge.Instance.OnAdRewarded("7");
        Host.RunSeconds(1.7f);
        Assert.Equal(30, GameRecord.CoinCount);

        // Replay reloads the same level's scene, closes the dialogs and pays nothing more.
        Assert.True(Host.Click(Field<Button>(dialog, "replayBtn")));
        Assert.Equal("Level5", SceneManager.GetActiveScene().name);
        Assert.False(DialogManager.Instance.IsDialogShowing());
        Assert.Equal(30, GameRecord.CoinCount);
    }

    [Fact]
    public void NextLevelPastTheOpenLevelsToastsAndStays()
    {
        LevelResultDialog dialog = ShowResult(10, true, 3);
        // Past the open levels, next toasts the star requirement and keeps the dialog open.
        Assert.True(Host.Click(Field<Button>(dialog, "nextLevelBtn")));
        Assert.Contains("showToastAndroid,Collect 20 Stars to Unlock New Levels", Log);
        Assert.True(DialogManager.Instance.IsDialogShowing());
        Host.Click(Field<Button>(dialog, "backButton"));

        // With every level up to 120 cleared at 3 stars, level 120 has no next level and the toast
        // says all are cleared.
        for (int level = 1; level < 120; level++)
        {
            GameRecord.SetStarsInLevel(level, 3);
        }
        GameRecord.Win(119);
        dialog = ShowResult(120, true, 3);
        Assert.True(Host.Click(Field<Button>(dialog, "nextLevelBtn")));
        Assert.Contains("showToastAndroid,All Levels Cleared", Log);
        Assert.True(DialogManager.Instance.IsDialogShowing());
    }

    [Fact]
    public void HintByCoinTakesTwoHundredShowsTheHintAndSavesDontRemind()
    {
        GameRecord.AddCoin(500);
        HintByCoinDialog dialog = Show<HintByCoinDialog>(DialogType.HintByCoinDialog, new HintByCoinDialogContext { level = 3 });
        Assert.Equal("500", Field<Text>(dialog, "coinText").text);

        // Ticking the box, then submitting, spends 200 of the 500 coins; a second submit is
        // refused.
        Assert.True(Host.Click(Field<Button>(dialog, "checkBox")));
        Assert.True(Host.Click(Field<Button>(dialog, "submitBtn")));
        Assert.False(Host.Click(Field<Button>(dialog, "submitBtn")));
        Assert.Equal(300, GameRecord.CoinCount);
        // The hint request carries no local video, level 3 and ink 0.
        Assert.Equal("GameCenter False 3 0", Assert.Single(platform.Calls, c => c.StartsWith("GameCenter")));
        // The dialog closes between 0.45 s and 0.55 s after the submit.
        Host.RunSeconds(0.45f);
        Assert.True(DialogManager.Instance.IsDialogShowing());
        Host.RunSeconds(0.1f);
        Assert.False(DialogManager.Instance.IsDialogShowing());

        // After a restart, the don't-remind choice and the 300 coins are still saved.
        ResetWorld();
        Assert.True(CPlayerPrefs.GetBool(PrefKeys.IS_NO_REMINDER_HINT_COIN));
        Assert.Equal(300, GameRecord.CoinCount);
    }

    [Fact]
    public void HintDialogsReportCloseAndTheBackKey()
    {
        // A SceneBaseController is built before Escape is pressed; the dialog is gone one frame
        // after the key.
        Host.Build("{\"type\":\"SceneBaseController\"}");
        HintByCoinDialog byCoin = Show<HintByCoinDialog>(DialogType.HintByCoinDialog, new HintByCoinDialogContext());
        Assert.True(Host.Click(Field<Button>(byCoin, "closeBtn")));
        Show<HintByCoinDialog>(DialogType.HintByCoinDialog, new HintByCoinDialogContext());
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(1);
        Assert.False(DialogManager.Instance.IsDialogShowing());
        // The close button and the back key are logged as separate actions.
        Assert.Contains("hint_by_coin, close", Log);
        Assert.Contains("hint_by_coin, backkey", Log);

        HintReminderDialog reminder = Show<HintReminderDialog>(DialogType.HintReminderDialog, new HintReminderDialogContext());
        // The reminder's submit closes it, and with no ad loaded on the TestPlatform, the video
        // request only toasts.
        Assert.True(Host.Click(reminder.submitBtn));
        Assert.False(DialogManager.Instance.IsDialogShowing());
        Assert.Contains("showToastAndroid,Video is not ready, please try again later", Log);
        Assert.Contains("hint_no_coin_ad, watch", Log);
    }
}
