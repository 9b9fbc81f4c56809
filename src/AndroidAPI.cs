/*
 * Wraps the game's platform-facing calls as Android Java static methods reached through
 * AndroidJavaClass handles. Initialize binds five Java classes and works out a device UUID value,
 * so it must run before any other member. Every other method first checks that the handle it needs
 * is non-null. When a handle is missing it skips the call or returns a local default, so a failed
 * lookup turns features off rather than crashing the game. The UUID's last hex digit is kept as a
 * number from 0 to 15, and a few calls fill their arguments from GameRecord's current level and
 * coin count.
 */
using UnityEngine;

public class AndroidAPI : IPlatformAPI
{
    private AndroidJavaClass activityClass;//Activity 类 用来实现在Java层交互
    /// <summary>
    /// Bridge to the Java utility class, used for native logging and for the rating prompt
    /// counters.
    /// </summary>
    private AndroidJavaClass androidUtility;
    private AndroidJavaClass analyticsHelperClass;//AnalyticsHelper 类 用来实现分析功能，目前有两个功能，发送事件，发送实时事件
    private AndroidJavaClass adBridgeClass;// ad bridge 类  负责和java ad 层交互
    private AndroidJavaClass levelBridgeClass;//levelBridge 类 用来更新关卡数据
    /// <summary>
    /// Set by the first RecordWin call and never cleared, so only that first call in this
    /// instance's lifetime can reach recordFirstWin.
    /// </summary>
    private bool hasWon;
    /// <summary>
    /// After Initialize this is never null or empty; when the Java side fails or returns nothing it
    /// holds the text "null".
    /// </summary>
    private string androidUuid;
    /// <summary>
    /// Numeric value of the UUID's last character, from 0 to 15; for example a UUID ending in "3F"
    /// gives 15, and the "null" fallback ends in 'l' and gives 0.
    /// </summary>
    private int lastUuidNumber;
    private int buildNumber;

    /// <summary>
    /// Must run before any other call; it binds the Java classes and always leaves androidUuid
    /// non-empty so ParseLastUuidNumber can index its last char.
    /// </summary>
    public void Initialize()
    {
        // An exception here leaves every handle assigned before the failing line set and the rest
        // null, so the later null checks turn off only the features whose class could not be
        // bound.
        try
        {
            activityClass = new AndroidJavaClass("com.physics.sim.game.nova.UnityPlayerActivity");
            androidUtility = new AndroidJavaClass("com.physics.sim.game.nova.util.Utility");
            analyticsHelperClass = new AndroidJavaClass("com.physics.sim.game.nova.analytics.AnalyticsHelper");
            adBridgeClass = new AndroidJavaClass("com.physics.sim.game.nova.adbridge.UnityAdBridge");
            levelBridgeClass = new AndroidJavaClass("com.physics.sim.game.nova.adbridge.LevelBridge");

            if (activityClass != null)
            {
                androidUuid = activityClass.CallStatic<string>("getAndroidUuid");
            }
        }
        catch (System.Exception)
        {
            androidUuid = null;
        }

        // Catches both a null and an empty Java result so that ParseLastUuidNumber always has a
        // last character to read.
        if (string.IsNullOrEmpty(androidUuid))
        {
            androidUuid = "null";
        }

        lastUuidNumber = ParseLastUuidNumber();
    }

    public int GetBuildNumber()
    {
        return buildNumber;
    }

    /// <summary>
    /// The three-argument form of the Java logEvent; RecordAppEvent calls the same name with one
    /// argument, so the Java class must provide both overloads.
    /// </summary>
    public void LogEvent(string eventStr, string key, string value)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("logEvent", eventStr, key, value);
        }
    }

    public void ReportEvent(string category, string action, string label)
    {
        if (analyticsHelperClass != null)
        {
            analyticsHelperClass.CallStatic("sendEvents", category, action, label);
        }
    }

    public void ReportRealTimeEvent(string category, string action, string label)
    {
        if (analyticsHelperClass != null)
        {
            analyticsHelperClass.CallStatic("sendRealTimeEvents", category, action, label);
        }
    }

    public void RecordAppEvent(string name)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("logEvent", name);
        }
    }

    public void RecordLog(string str)
    {
        if (androidUtility != null)
        {
            androidUtility.CallStatic("log", str);
        }
    }

    /// <summary>
    /// Example: a first call RecordWin(false) sets hasWon, so a later RecordWin(true) does nothing
    /// and recordFirstWin is never sent.
    /// </summary>
    public void RecordWin(bool isFirst)
    {
        if (!hasWon)
        {
            hasWon = true;
            if (isFirst)
            {
                if (activityClass != null)
                {
                    activityClass.CallStatic("recordFirstWin");
                }
            }
        }
    }

    public void RecordGameWinForRating()
    {
        if (androidUtility != null)
        {
            androidUtility.CallStatic("recordRatingTriggerEventTimes");
        }
    }

    public bool IsAdFreeUser()
    {
        // When the activity bridge is missing the player is treated as not ad-free.
        return activityClass != null ? activityClass.CallStatic<bool>("getRemoveAdsUnlocked") : false;
    }

    public string GetReferKeyword()
    {
        return null;
    }

    public bool ShowRatingIfNecessary()
    {
        return androidUtility != null ? androidUtility.CallStatic<bool>("ratingUsOnTrigger") : false;
    }

    public void ShowGameCenter(bool isShowLocalVideo, int level, bool isWin, string imgPath, string videoPath, string ink)
    {
        if (activityClass != null)
        {
            // Bools become "1"/"0" strings, and the level is sent twice, as its name from
            // GameRecord and as its number in text.
            activityClass.CallStatic("showSheet", isShowLocalVideo ? "1" : "0", GameRecord.GetLevelName(level), level.ToString(), isWin ? "1" : "0", imgPath, videoPath, ink);
        }
    }

    public string GetCachedPath()
    {
        // Without the Java bridge, Unity's persistentDataPath is used as the cache folder.
        return activityClass != null ? activityClass.CallStatic<string>("getDataFilesDir") : Application.persistentDataPath;
    }

    public string GetImageSavePath()
    {
        if (activityClass == null)
        {
            // This fallback only builds the path
            // persistentDataPath/StreamingAssets/ScreenShotImage and does not create the folder,
            // unlike the DefaultAPI version.
            return System.IO.Path.Combine(System.IO.Path.Combine(Application.persistentDataPath, "StreamingAssets"), "ScreenShotImage");
        }
        return activityClass.CallStatic<string>("getImageSavePath");
    }

    public string GetVideoSavePath()
    {
    
        if (activityClass == null)
        {
            // Built by joining strings with "/" rather than Path.Combine; this fallback does not
            // create the folder either.
            return Application.persistentDataPath + "/StreamingAssets/Video";
        }
        return activityClass.CallStatic<string>("getVideoSavePath");
    }

    public void DeleteSharedVideoFile(string videoPath)
    {
        if (activityClass == null)
        {
            return;
        }

        activityClass.CallStatic("deleteVideo", videoPath);
    }

    public bool IsFileExist(string path)
    {
        // Without the bridge, existence is checked with System.IO.File.Exists on the same path.
        return activityClass != null ? activityClass.CallStatic<bool>("isFileExist", path) : System.IO.File.Exists(path);
    }

    public void BuyCoin(string sku)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("buyInk", sku);
        }
    }

    public void ContactUs()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("sendFeedback");
        }
    }

    public void ShareApp()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("shareApp");
        }
    }

    public void RateUs()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("rateUs");
        }
    }

    public string GetVersionName()
    {
        return activityClass != null ? activityClass.CallStatic<string>("getVersionName") : string.Empty;
    }

    public void ShareImage(string filePath)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("shareImg", filePath);
        }
    }

    public bool IsDeviceEnableRecord()
    {
        return activityClass != null ? activityClass.CallStatic<bool>("isEnableRecord") : false;
    }

    public void ClearVideoCacheFile()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("clearVideoCacheFile");
        }
    }

    public void ShowToastAndroid(string msg)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("showToast", msg);
        }
    }

    public string GetAppName()
    {
        // The fixed "drawlines" name is returned only when the activity bridge is missing.
        return activityClass != null ? activityClass.CallStatic<string>("getAppName") : "drawlines";
    }

    public void LogMsg(string msg)
    {
        if (adBridgeClass != null)
        {
            adBridgeClass.CallStatic("logMsg", msg);
        }
    }

    public void RecordWelBackShown()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordWelcomeBack");
        }
    }

    public int GetWelBackRewardCount()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<int>("getLoginRewardStars");
        }

        return 0;
    }

    public string GetLevelConfigString()
    {
        if (levelBridgeClass != null)
        {
            return levelBridgeClass.CallStatic<string>("getLevelData");
        }

        return string.Empty;
    }

    public bool CheckLevelConfigUpdate()
    {
        if (levelBridgeClass != null)
        {
            return levelBridgeClass.CallStatic<bool>("isNeedUpdate");
        }

        // When the level bridge is missing this reports that an update is needed, while DefaultAPI
        // reports false.
        return true;
    }

    public bool GetSwitch(string name)
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<bool>("getSwitch", name);
        }

        return false;
    }

    public void LoadAd(int viewId)
    {
        if (adBridgeClass != null)
        {
            adBridgeClass.CallStatic("loadAd", viewId);
        }
    }

    public void ShowAd(int viewId)
    {
        if (adBridgeClass != null)
        {
            adBridgeClass.CallStatic("showAd", viewId);
        }
    }

    public bool IsAdLoaded(int viewId)
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<bool>("isAdLoaded", viewId);
        }

        return false;
    }

    public bool IsAdLoadedWhenShow(int viewId)
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<bool>("isAdLoadedWhenShow", viewId);
        }

        return false;
    }

    public bool IsLoadAdOnVideoClose(int viewId)
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<bool>("isLoadAdOnVideoClose", viewId);
        }

        return false;
    }

    /// <summary>
    /// Returns null when the activity bridge is missing, so callers must handle a null config
    /// string.
    /// </summary>
    public string GetConfigString(bool isForce)
    {

        if (activityClass == null)
        {
            return null;
        }

        // Sends eleven string arguments in a fixed order: "0", the current level, the coin count,
        // seven empty strings and the force flag as "1" or "0".
        return activityClass.CallStatic<string>(
            "getConfigString",
            "0",
            GameRecord.CurrentLevel.ToString(),
            GameRecord.CoinCount.ToString(),
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            isForce ? "1" : "0");
    }

    public bool IsFromHintVideoNotify()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<bool>("isHintVideoNotify");
        }

        return false;
    }

    /// <summary>
    /// Reads the Java flag named isGamePlayNotify; GetRecommendLevel reads the level from the same
    /// kind of notification.
    /// </summary>
    public bool IsFromThreestarNotify()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<bool>("isGamePlayNotify");
        }

        return false;
    }

    public bool IsFromLoginRewardNotify()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<bool>("isLoginRewardNotify");
        }

        return false;
    }

    public bool IsFromUnlockNextChapterNotify()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<bool>("isUnlockNextChapterNotify");
        }

        return false;
    }

    public int GetRecommendLevel()
    {
        if (activityClass != null)
        {
            return activityClass.CallStatic<int>("getLevelFromGamePlayNotify");
        }

        return 0;
    }

    public void RecordMaxLevelCount(int count)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordMaxLevelCount", count);
        }
    }

    public void RecordPassedLevelInfos(string info)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordPassedLevelInfos", info);
        }
    }

    public void RecordNone3StarPassedLevel(int level)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordNone3StarPassedLevel", level);
        }
    }

    public void RecordMaxPassedLevel(int level)
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("recordMaxPassedLevel", level);
        }
    }

    public void ResetCurLevelRetryTimes()
    {
        if (activityClass != null)
        {
            activityClass.CallStatic("resetCurLevelRetryTimes");
        }
    }

    public void RecordCurLevelFailureTimes()
    {
        if (activityClass != null)
        {
            // Sends the level's order from GameRecord.GetOrderById, not the raw current level id.
            activityClass.CallStatic("recordCurLevelFailureTimes", GameRecord.GetOrderById(GameRecord.CurrentLevel));
        }
    }

    /// <summary>
    /// Lower-cases the UUID and maps its last character as a hex digit: '0'-'9' give 0-9 and
    /// 'a'-'f' give 10-15, and any other character gives 0. Example: "…c" gives 'c' - 'a' + 10 =
    /// 12.
    /// </summary>
    private int ParseLastUuidNumber()
    {
        int uuidLen = androidUuid.Length;
        char lastChar = androidUuid.ToLowerInvariant()[uuidLen - 1];
        if (lastChar >= '0' && lastChar <= '9')
        {
            return lastChar - '0';
        }
        else if (lastChar >= 'a' && lastChar <= 'f')
        {
            return lastChar - 'a' + 10;
        }
        else
        {
            return 0;
        }
    }
}
