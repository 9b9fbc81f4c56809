/// <summary>
/// Created on first access. Turns each rewarded video placement's ad callbacks into app events,
/// and shows a placement's video when asked by name.
/// </summary>
public class VideoController
{
    static VideoController instance;

    public static VideoController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new VideoController();
            }
            return instance;
        }
    }

    /// <summary>
    /// ChallengeContinue and ChallengeResult share view id 0, so the bridge raises both
    /// placements' events for it.
    /// </summary>
    public void Setup()
    {
        SetupAd(AppHintRewardAd.WelBackReward, AppEventType.WelBackVideoLoaded, AppEventType.WelBackVideoRewarded,
            AppEventType.WelBackVideoClosed, AppEventType.WelBackVideoClicked);
        SetupAd(AppHintRewardAd.Double, AppEventType.DoubleVideoLoaded, AppEventType.DoubleVideoRewarded,
            AppEventType.DoubleVideoClosed, AppEventType.DoubleVideoClicked);
        SetupAd(AppHintRewardAd.Hint, AppEventType.HintVideoLoaded, AppEventType.HintVideoRewarded,
            AppEventType.HintVideoClosed, AppEventType.HintVideoClicked);
        SetupAd(AppHintRewardAd.ShopVideo, AppEventType.ShopVideoLoaded, AppEventType.ShopVideoRewarded,
            AppEventType.ShopVideoClosed, AppEventType.ShopVideoClicked);
        SetupAd(AppHintRewardAd.ChallengeContinue, AppEventType.ChallengeContinueLoaded,
            AppEventType.ChallengeContinueRewarded, AppEventType.ChallengeContinueClosed,
            AppEventType.ChallengeContinueClicked);
        SetupAd(AppHintRewardAd.ChallengeResult, AppEventType.ChallengeResultLoaded,
            AppEventType.ChallengeResultRewarded, AppEventType.ChallengeResultClosed,
            AppEventType.ChallengeResultClicked);
    }

    private void SetupAd(AppHintRewardAd ad, AppEventType loaded, AppEventType rewarded, AppEventType closed,
        AppEventType clicked)
    {
        ad.OnVideoLoaded = () => Reg.EventDispatcher.DispatchEvent(loaded);
        ad.OnVideoRewarded = () => Reg.EventDispatcher.DispatchEvent(rewarded);
        ad.OnVideoClosed = () => Reg.EventDispatcher.DispatchEvent(closed);
        ad.OnVideoClicked = () => Reg.EventDispatcher.DispatchEvent(clicked);
    }

    /// <summary>
    /// Shows the named placement's video when it is loaded; otherwise says so and loads it. An
    /// unknown name does nothing.
    /// </summary>
    public void TryLookVideo(string from)
    {
        AppHintRewardAd ad = GetAd(from);
        if (ad == null)
        {
            return;
        }

        if (ad.IsLoaded())
        {
            ad.ShowAd();
        }
        else
        {
            Reg.PlatformAPI.ShowToastAndroid("Video is not ready, please try again later");
            ad.LoadAd();
        }
    }

    private AppHintRewardAd GetAd(string from)
    {
        switch (from)
        {
            case "login_reward":
                return AppHintRewardAd.WelBackReward;
            case "double":
                return AppHintRewardAd.Double;
            case "hint_reward":
                return AppHintRewardAd.Hint;
            case "shop_reward":
                return AppHintRewardAd.ShopVideo;
            case "challenge_continue":
                return AppHintRewardAd.ChallengeContinue;
            default:
                return null;
        }
    }
}
