/*
 * Shows a continue prompt with a ten-second countdown ring. When the ring empties or cancel is
 * pressed, the dialog closes. The watch button closes it and asks the video controller for a
 * challenge_continue video. OnOpen records the start time and adds two button and two app-event
 * listeners, and WillClose removes the same four. The rewarded and closed app events share
 * isRewarded, which decides whether a closed ad still leads to CloseAndContinue.
 */
using UnityEngine;
using UnityEngine.UI;
using Dispatch;

public class ContinueDialog : DialogBase<ContinueDialogContext>
{
#pragma warning disable 649

    [SerializeField]
    Button cancelBtn;

    [SerializeField]
    Button watchBtn;

    [SerializeField]
    Image countDownImage;

    const float CountDownTime = 10f;

#pragma warning restore 649

    bool isRewarded;
    /// <summary>
    /// Real-time timestamp taken in OnOpen, from which Update measures elapsed countdown time.
    /// </summary>
    float startTime;
    /// <summary>
    /// Set when the watch button is pressed, so Update no longer advances the countdown or closes
    /// the dialog.
    /// </summary>
    bool isCancled = false;
    public override DialogType DialogType
    {
        get { return DialogType.ChallengeContinueDialog; }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        startTime = Time.realtimeSinceStartup;
        cancelBtn.onClick.AddListener(OnCancelClicked);
        watchBtn.onClick.AddListener(OnWatchClicked);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.ChallengeContinueClosed, AdCloseHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.ChallengeContinueRewarded, AdRewardedHandler);
    }

    void OnCancelClicked()
    {
        CloseAndContinue();
    }

    void OnWatchClicked()
    {
        Close();
        isCancled = true;
        VideoController.Instance.TryLookVideo("challenge_continue");
    }

    void AdCloseHandler(AppEvent evt)
    {
        // If the rewarded event arrived first, the close event is ignored here and does not
        // trigger CloseAndContinue.
        if (isRewarded)
        {
            return;
        }
        CloseAndContinue();
    }

    void AdRewardedHandler(AppEvent evt)
    {
        isRewarded = true;
    }

    void Update()
    {
        if (isCancled)
        {
            return;
        }

        // realtimeSinceStartup ignores Time.timeScale, so the ring keeps draining under a zero
        // time scale. Example: 4 s elapsed gives (10 - 4) / 10 = 0.6 fill, and from 10 s on
        // progress is zero or negative and the dialog closes.
        float timePassed = Time.realtimeSinceStartup - startTime;
        float countDownProgress = (CountDownTime - timePassed) / CountDownTime;
        if (countDownProgress > 0)
        {
            countDownImage.fillAmount = countDownProgress;
        }
        else
        {
            countDownImage.fillAmount = 0;
            CloseAndContinue();
        }
    }

    void CloseAndContinue()
    {
        Close();
    }

    protected override void WillClose()
    {
        base.WillClose();
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.ChallengeContinueClosed, AdCloseHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.ChallengeContinueRewarded, AdRewardedHandler);
        cancelBtn.onClick.RemoveListener(OnCancelClicked);
        watchBtn.onClick.RemoveListener(OnWatchClicked);
    }
}
