/*
 * Routes native ad callbacks to per-id actions and controls screen recording through the
 * NatCorderU Replay API. Each public OnAd* method takes the view id as a decimal string, parses
 * it, and runs whatever the matching Register* method combined for that id. Awake must run before
 * any registration or event. It creates the five maps and then has AppHintRewardAd register every
 * placement into them. The recording methods do nothing unless Reg.videoRecordStatus is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives ad events by method name and routes each to the actions registered for that view id;
/// Instance is the last one to wake.
/// </summary>
public class AndroidAdBridge : MonoBehaviour
{
    // Per-AdView actions keyed by view identifier
    private Dictionary<int, Action> adLoadedActions;
    private Dictionary<int, Action> adRewardedActions;
    private Dictionary<int, Action> adClickedActions;
    private Dictionary<int, Action> adClosedActions;
    private Dictionary<int, Action> adFailureActions;
    public static AndroidAdBridge Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        // The maps must exist before RegisterAllAdCallbacks below, which writes into them.
        adLoadedActions = new Dictionary<int, Action>();
        adRewardedActions = new Dictionary<int, Action>();
        adClickedActions = new Dictionary<int, Action>();
        adClosedActions = new Dictionary<int, Action>();
        adFailureActions = new Dictionary<int, Action>();
        VideoController.Instance.Setup();
        // Calling this again on the same bridge would combine a second set of lambdas, so each
        // event would run twice per placement.
        AppHintRewardAd.RegisterAllAdCallbacks(this);
    }

    public void PauseRecord()
    {
        // Pausing acts only while a recording is running, and resuming only while one is paused,
        // so a call in the wrong state does nothing.
        if (!Reg.videoRecordStatus)
            return;
        
        if (NatCorderU.Core.Replay.IsRecording)
        {
            NatCorderU.Core.Replay.PauseRecording();
        }
    }

    public void ResumeRecord()
    {
        if (!Reg.videoRecordStatus)
            return;
        
        if (NatCorderU.Core.Replay.IsPaused)
        {
            NatCorderU.Core.Replay.ResumeRecording();
        }
    }

    public void StopRecord()
    {
        if (!Reg.videoRecordStatus)
            return;
        
        if (NatCorderU.Core.Replay.IsRecording)
        {
            NatCorderU.Core.Replay.StopRecording();
        }
    }

    public void OnAdLoaded(string viewIdString)
    {
        // int.Parse throws FormatException for a non-numeric string and OverflowException outside
        // int range, so a bad id stops here before any lookup. An id with nothing registered
        // yields null and is ignored. A combined delegate runs its actions in registration order;
        // if one throws, the later ones are skipped.
        int viewId = int.Parse(viewIdString);
        Action myaction = (adLoadedActions.ContainsKey(viewId)) ? adLoadedActions[viewId] : null;
        if (myaction != null)
        {
            myaction();
        }
    }

    public void OnAdRewarded(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action myaction = (adRewardedActions.ContainsKey(viewId)) ? adRewardedActions[viewId] : null;
        if (myaction != null)
        {
            myaction();
        }
    }

    public void OnAdClicked(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action myaction = (adClickedActions.ContainsKey(viewId)) ? adClickedActions[viewId] : null;
        if (myaction != null)
        {
            myaction();
        }
    }

    public void OnAdClosed(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action myaction = (adClosedActions.ContainsKey(viewId)) ? adClosedActions[viewId] : null;
        if (myaction != null)
        {
            myaction();
        }
    }

    public void OnAdFailure(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action myaction = (adFailureActions.ContainsKey(viewId)) ? adFailureActions[viewId] : null;
        if (myaction != null)
        {
            myaction();
        }
    }

    public void OnVideoShown()
    {
    }

    public void OnVideoClosed()
    {
        // 广告页面消失
    }

    public void OnReUpdate()
    {
        // 模拟器离线情况,会检测到离线,再强制更新需要调用此
        Reg.PlatformAPI.GetConfigString(true);
    }


    /// <summary>
    /// Registering again for the same id adds to the earlier actions, so placements that share an
    /// id all get its events, in the order they registered.
    /// </summary>
    public void RegisterAdLoaded(int viewId, Action callback)
    {
        adLoadedActions[viewId] = adLoadedActions.ContainsKey(viewId) ? adLoadedActions[viewId] + callback : callback;
    }

    /// <summary>
    /// Combines like RegisterAdLoaded; the other Register methods do the same for their own event.
    /// </summary>
    public void RegisterAdRewarded(int viewId, Action callback)
    {
        adRewardedActions[viewId] = adRewardedActions.ContainsKey(viewId) ? adRewardedActions[viewId] + callback : callback;
    }

    public void RegisterAdClicked(int viewId, Action callback)
    {  
        adClickedActions[viewId] = adClickedActions.ContainsKey(viewId) ? adClickedActions[viewId] + callback : callback;
    }

    public void RegisterAdClosed(int viewId, Action callback)
    {
        adClosedActions[viewId] = adClosedActions.ContainsKey(viewId) ? adClosedActions[viewId] + callback : callback;
    }

    public void RegisterAdFailure(int viewId, Action callback)
    {
        adFailureActions[viewId] = adFailureActions.ContainsKey(viewId) ? adFailureActions[viewId] + callback : callback;
    }
}
