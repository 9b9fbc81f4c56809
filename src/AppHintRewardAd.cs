/*
 * Defines a fixed set of rewarded-ad placements, each bound to one view id, and connects them to
 * AndroidAdBridge. RegisterCallbacks hands the bridge lambdas that read the OnVideo* properties
 * only when an event fires. Game code can therefore assign or swap those properties at any time
 * after registration, and an unset property is skipped. LoadAd, IsLoaded, IsLoadedWhenShow and
 * ShowAd forward the placement's id to Reg.PlatformAPI.
 */
using System;

/// <summary>
/// 设置广告类型时注意互斥的广告类型
/// </summary>
public class AppHintRewardAd
{
    public static AppHintRewardAd WelBackReward { get; private set; }
    public static AppHintRewardAd Double { get; private set; }
    public static AppHintRewardAd Hint { get; private set; }
    public static AppHintRewardAd ShopVideo { get; private set; }
    public static AppHintRewardAd ChallengeContinue { get; private set; }
    public static AppHintRewardAd ChallengeResult { get; private set; }

    /// <summary>
    /// Runs once, before the first use of any static member, so all six placements exist by the
    /// time RegisterAllAdCallbacks lists them.
    /// </summary>
    static AppHintRewardAd()
    {
        WelBackReward = new AppHintRewardAd(AdViewIDConstants.WelBackReward);
        Double = new AppHintRewardAd(AdViewIDConstants.Double);
        Hint = new AppHintRewardAd(AdViewIDConstants.Hint);
        ShopVideo = new AppHintRewardAd(AdViewIDConstants.ShopVideo);
        // ChallengeContinue and ChallengeResult share id 0, so both get the bridge's events for
        // it; keep those two from being used at once.
        ChallengeContinue = new AppHintRewardAd(AdViewIDConstants.ChallengeContinue);
        ChallengeResult = new AppHintRewardAd(AdViewIDConstants.ChallengeResult);
    }
    public AppHintRewardAd(int viewId)
    {
        ViewId = viewId;
    }
    public Action OnVideoLoaded { get; set; }
    public Action OnVideoRewarded { get; set; }
    public Action OnVideoClosed { get; set; }
    public Action OnVideoClicked { get; set; }
    public Action OnVideoFailure { get; set; }
    public int ViewId { get; private set; }

    // 业务component初始化回调
    public static void RegisterAllAdCallbacks(AndroidAdBridge adBridge)
    {
        // With a shared id, each placement's lambdas run in this order.
        AppHintRewardAd[] ads = new AppHintRewardAd[] {WelBackReward, Double, Hint, ShopVideo, ChallengeContinue, ChallengeResult};
        foreach (var ad in ads)
        {
            ad.RegisterCallbacks(adBridge);
        }
    }


    /// <summary>
    /// Each call adds five more lambdas to the bridge, so registering the same placement twice
    /// makes every event for its id run its handlers twice.
    /// </summary>
    private void RegisterCallbacks(AndroidAdBridge adBridge)
    {
        adBridge.RegisterAdLoaded(ViewId, () =>
        {
            if (OnVideoLoaded != null)
            {
                OnVideoLoaded();
            }
        });
        adBridge.RegisterAdRewarded(ViewId, () =>
        {
            if (OnVideoRewarded != null)
            {
                OnVideoRewarded();
            }
        });
        adBridge.RegisterAdClicked(ViewId, () =>
        {
            if (OnVideoClicked != null)
            {
                OnVideoClicked();
            }
        });
        adBridge.RegisterAdFailure(ViewId, () =>
        {
            if (OnVideoFailure != null)
            {
                OnVideoFailure();
            }
        });
        adBridge.RegisterAdClosed(ViewId, () =>
        {
            // The game's close handler runs first. Then, if the platform check for this id returns
            // true, a new load for the same id is requested.
            if (OnVideoClosed != null)
            {
                OnVideoClosed();
            }

            if (Reg.PlatformAPI.IsLoadAdOnVideoClose(ViewId))
            {
                Reg.PlatformAPI.LoadAd(ViewId);
            }
        });
    }

    public void LoadAd()
    {
        Reg.PlatformAPI.LoadAd(ViewId);
    }

    public bool IsLoaded()
    {
        return Reg.PlatformAPI.IsAdLoaded(ViewId);
    }

    public bool IsLoadedWhenShow()
    {
        return Reg.PlatformAPI.IsAdLoadedWhenShow(ViewId);
    }

    public void ShowAd()
    {
        Reg.PlatformAPI.ShowAd(ViewId);
    }
}
