/*
 * Drives the ad-related dialogs (welcome back, continue, prompt, loading) and AndroidAdBridge.
 * Buttons are clicked through Host.Click, time passes with Host.RunSeconds, and ad callbacks go to
 * the bridge by view id as strings. Results are read from GameRecord's coins, DialogManager, the
 * calls a TestPlatform records and the captured log. Unless a test installs a TestPlatform,
 * GameTest's DefaultAPI stays in place, and a video request then logs the NotReady toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AdTests : GameTest
{
    /// <summary>
    /// The console line of the not-ready toast; finding it in Log shows that a video was asked for
    /// while the platform reported none loaded.
    /// </summary>
    private const string NotReady = "showToastAndroid,Video is not ready, please try again later";

    /// <summary>
    /// Creates a bridge from its prefab; a test that feeds ad callbacks must create one first.
    /// </summary>
    private static AndroidAdBridge Bridge()
    {
        return Object.Instantiate(Resources.Load<GameObject>("Prefabs/AndroidAdBridge")).GetComponent<AndroidAdBridge>();
    }

    /// <summary>
    /// Base reward 50 and multiplier 3, so the rewarded video pays 50 × 3 = 150.
    /// </summary>
    private static WelBackDialog ShowWelcomeBack()
    {
        return Show<WelBackDialog>(DialogType.WelcomeBackDialog, new WelBackDialogContext { rewardCoin = 50, rewardCoinMultiple = 3 });
    }

    [Fact]
    public void WelcomeBackClaimPaysTheBaseRewardOnceAfterTheCoinsFlyThenCloses()
    {
        WelBackDialog dialog = ShowWelcomeBack();
        Assert.Equal("+50", Field<Text>(dialog, "initCountText").text);
        Assert.Equal("X3", Field<Text>(dialog, "countMultiple").text);
        // With no ad loaded on id 1, the watch button refuses the click.
        Assert.False(Host.Click(Field<Button>(dialog, "watchADButton")));

        Assert.True(Host.Click(Field<Button>(dialog, "claimButton")));
        // Clicking close right after claim does not cut the coin flight short: nothing is paid at
        // 1.5 s, the 50 land by 4.5 s, and the dialog is gone by then.
        Host.Click(Field<Button>(dialog, "closeButton"));
        Host.RunSeconds(1.5f);
        Assert.Equal(0, GameRecord.CoinCount);
        Host.RunSeconds(3);

        Assert.Equal(50, GameRecord.CoinCount);
        Assert.True(dialog == null);
    }

    [Fact]
    public void WelcomeBackClosedWhileCoinsFlyCreditsThemOnce()
    {
        WelBackDialog dialog = ShowWelcomeBack();
        Host.Click(Field<Button>(dialog, "claimButton"));
        Host.RunSeconds(0.5f);

        // Closing mid-flight credits the 50 at once, and the 3 s after that add nothing, so the
        // reward is paid exactly once.
        Assert.True(DialogManager.Instance.TryToCloseDialog());
        Assert.Equal(50, GameRecord.CoinCount);
        Host.RunSeconds(3);
        Assert.Equal(50, GameRecord.CoinCount);
    }

    [Fact]
    public void WelcomeBackVideoPaysTheMultiplierOnlyWhenRewardedBeforeItCloses()
    {
        AndroidAdBridge bridge = Bridge();
        WelBackDialog dialog = ShowWelcomeBack();
        // The loaded event on id 1 enables the watch button, yet the default platform still
        // answers not ready, so the click only toasts.
        bridge.OnAdLoaded("1");
        Assert.True(Host.Click(Field<Button>(dialog, "watchADButton")));
        Assert.Contains(NotReady, Log);
        // A close without a reward pays only the base 50 and shuts the dialog.
        bridge.OnAdClosed("1");
        Host.RunSeconds(3);
        Assert.Equal(50, GameRecord.CoinCount);
        Assert.True(dialog == null);

        ShowWelcomeBack();
        // Rewarded before closed: this round pays 150 = 50 × 3, taking the total from 50 to 200.
        bridge.OnAdRewarded("1");
        bridge.OnAdClosed("1");
        Host.RunSeconds(3);
        Assert.Equal(200, GameRecord.CoinCount);
        Assert.False(DialogManager.Instance.IsDialogShowing());
    }

    [Fact]
    public void ContinueCountsDownTenSecondsThenCloses()
    {
        ContinueDialog dialog = Show<ContinueDialog>(DialogType.ChallengeContinueDialog, new ContinueDialogContext());
        Host.RunSeconds(2.5f);
        // The fill runs down from 1 over ten seconds, so after 2.5 s it is 1 − 2.5/10 = 0.75.
        Assert.Equal(0.75f, Field<Image>(dialog, "countDownImage").fillAmount, 2);
        Host.RunSeconds(7.3f);
        // Still open at 9.8 s, gone by 10.1 s.
        Assert.True(dialog != null);
        Host.RunSeconds(0.3f);
        Assert.True(dialog == null);
    }

    [Fact]
    public void ContinueCancelClosesAndWatchAsksForTheVideo()
    {
        ContinueDialog dialog = Show<ContinueDialog>(DialogType.ChallengeContinueDialog, new ContinueDialogContext());
        Assert.True(Host.Click(Field<Button>(dialog, "cancelBtn")));
        Assert.True(dialog == null);

        dialog = Show<ContinueDialog>(DialogType.ChallengeContinueDialog, new ContinueDialogContext());
        // Watch also closes the dialog and asks for the video, which the default platform answers
        // with the toast.
        Assert.True(Host.Click(Field<Button>(dialog, "watchBtn")));
        Assert.True(dialog == null);
        Assert.Contains(NotReady, Log);
    }

    [Fact]
    public void PromptShowsItsTextAndAnswersConfirmTrueAndCloseFalse()
    {
        var answers = new List<bool>();
        // The arguments are title, message and answer callback; a null message shows as empty
        // text.
        PromptDialog dialog = Show<PromptDialog>(DialogType.PromptDialog, new PromptDialogContext("Quit?", null, answers.Add));
        Assert.Equal("Quit?", Field<Text>(dialog, "titleText").text);
        Assert.Equal("", Field<Text>(dialog, "messageText").text);
        Host.Click(Field<Button>(dialog, "confirmButton"));
        Assert.True(dialog == null);

        dialog = Show<PromptDialog>(DialogType.PromptDialog, new PromptDialogContext("Quit?", "Sure", answers.Add));
        Assert.Equal("Sure", Field<Text>(dialog, "messageText").text);
        Host.Click(Field<Button>(dialog, "closeButton"));
        Assert.True(dialog == null);
        Assert.Equal(new[] { true, false }, answers);

        // Without a callback, confirm still closes the dialog.
        dialog = Show<PromptDialog>(DialogType.PromptDialog, new PromptDialogContext("No callback", null));
        Host.Click(Field<Button>(dialog, "confirmButton"));
        Assert.False(DialogManager.Instance.IsDialogShowing());
    }

    [Fact]
    public void LoadingClosesAfterItsDismissTimeThenRunsItsCallback()
    {
        bool? showingAtCallback = null;
        DialogManager.Instance.ShowDialog(DialogType.LoadingDialog, new LoadingDialogContext
        {
            dismissTime = 1f,
            callback = () => showingAtCallback = DialogManager.Instance.IsDialogShowing()
        });
        // At 0.9 s the dialog is open and the callback has not run; by 1.1 s it has run and found
        // no dialog showing, so it runs after the close.
        Host.RunSeconds(0.9f);
        Assert.True(DialogManager.Instance.IsDialogShowing(DialogType.LoadingDialog));
        Assert.Null(showingAtCallback);
        Host.RunSeconds(0.2f);
        Assert.False(showingAtCallback);
    }

    [Fact]
    public void BridgeRoutesEachViewIdToItsPlacementEventsAndIgnoresOthers()
    {
        AndroidAdBridge bridge = Bridge();
        var got = new List<string>();
        // A listener on every event type records the name of each raised event, in order.
        foreach (AppEventType type in Enum.GetValues(typeof(AppEventType)))
        {
            Reg.EventDispatcher.AddEventListener(type, e => got.Add(e.Type.ToString()));
        }
        var expected = new List<string>();
        string[] names = { "WelBackVideo", "DoubleVideo", "HintVideo", "ShopVideo" };
        // View ids 1, 7, 5 and 3 map to the welcome-back, double, hint and shop placements;
        // OnAdFailure raises no event, since expected lists none.
        string[] ids = { "1", "7", "5", "3" };
        for (int i = 0; i < ids.Length; i++)
        {
            bridge.OnAdLoaded(ids[i]);
            bridge.OnAdRewarded(ids[i]);
            bridge.OnAdClicked(ids[i]);
            bridge.OnAdClosed(ids[i]);
            bridge.OnAdFailure(ids[i]);
            expected.AddRange(new[] { "Loaded", "Rewarded", "Clicked", "Closed" }.Select(s => names[i] + s));
        }
        // Both placements on the shared id 0 hear its events.
        bridge.OnAdRewarded("0");
        bridge.OnAdClosed("0");
        // For each callback on id 0, the continue placement hears it before the result placement.
        expected.AddRange(new[] { "ChallengeContinueRewarded", "ChallengeResultRewarded", "ChallengeContinueClosed", "ChallengeResultClosed" });
        // The unknown id 9 and OnReUpdate raise nothing.
        bridge.OnAdRewarded("9");
        bridge.OnAdClosed("9");
        bridge.OnReUpdate();

        Assert.Equal(expected, got);
    }

    [Fact]
    public void ClosedVideoReloadsOnlyWhereThePlatformSays()
    {
        // Only the hint placement (id 5, as load5 shows) is set to reload, so closing id 3 must
        // not load.
        var platform = new TestPlatform { ReloadViewId = AppHintRewardAd.Hint.ViewId };
        Reg.PlatformAPI = platform;
        AndroidAdBridge bridge = Bridge();
        bridge.OnAdClosed("5");
        bridge.OnAdClosed("3");
        Assert.Equal(new[] { "load5" }, platform.Calls);
    }

    [Fact]
    public void TryLookVideoToastsWhenNotReadyAndIgnoresUnknownNames()
    {
        // An unknown placement name does not toast; shop_reward with no ad loaded does.
        VideoController.Instance.TryLookVideo("no_such_place");
        Assert.DoesNotContain(NotReady, Log);
        VideoController.Instance.TryLookVideo("shop_reward");
        Assert.Contains(NotReady, Log);

        var platform = new TestPlatform { AdLoaded = true };
        Reg.PlatformAPI = platform;
        // With an ad loaded, the shop video (id 3) is shown directly, with no load call.
        VideoController.Instance.TryLookVideo("shop_reward");
        Assert.Equal(new[] { "show3" }, platform.Calls);
    }

    [Fact]
    public void InterstitialSkipsAdFreeUsers()
    {
        var platform = new TestPlatform { AdFree = true, AdLoaded = true };
        Reg.PlatformAPI = platform;
        // For an ad-free user, loading and showing interstitial 2 reach no platform call, and the
        // ad does not count as loaded.
        AppInterstialAd.LoadAd(2);
        AppInterstialAd.ShowAd(2);
        Assert.False(AppInterstialAd.isAdLoaded(2));
        Assert.Empty(platform.Calls);

        platform.AdFree = false;
        // Otherwise both calls go through in order, and the platform's loaded answer is reported.
        AppInterstialAd.LoadAd(2);
        AppInterstialAd.ShowAd(2);
        Assert.True(AppInterstialAd.isAdLoaded(2));
        Assert.Equal(new[] { "load2", "show2" }, platform.Calls);
    }

    [Fact]
    public void RecordingPauseResumeAndStopObeyTheRecordSwitch()
    {
        AndroidAdBridge bridge = Bridge();
        // Recording is started directly; with the record switch off (ResetWorld clears it), pause
        // and stop leave the recording running and unpaused.
        NatCorderU.Core.Replay.StartRecording();
        bridge.PauseRecord();
        Assert.False(NatCorderU.Core.Replay.IsPaused);
        bridge.StopRecord();
        Assert.True(NatCorderU.Core.Replay.IsRecording);

        // With the switch on, the bridge pauses, resumes and stops the recording.
        Reg.videoRecordStatus = true;
        bridge.PauseRecord();
        Assert.True(NatCorderU.Core.Replay.IsPaused);
        bridge.ResumeRecord();
        Assert.False(NatCorderU.Core.Replay.IsPaused);
        bridge.StopRecord();
        Assert.False(NatCorderU.Core.Replay.IsRecording);
    }
}
