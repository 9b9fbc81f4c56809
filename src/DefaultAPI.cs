/*
 * Implements the same platform interface with no native bridge, for use where no Android Java
 * layer is present. Most calls just write their arguments to Debug.Log or do nothing. Queries
 * return fixed values such as no ads loaded, recording enabled, every switch on and recommended
 * level 1. The two media-path getters build folders under persistentDataPath and create them on
 * disk, so callers can write files to them at once.
 */
using UnityEngine;
using System.IO;

public class DefaultAPI : IPlatformAPI
{
    /// <summary>
    /// Works as a one-way latch like the Android version: only the first RecordWin call can log a
    /// first win.
    /// </summary>
    private bool hasWon;
    /// <summary>
    /// Never assigned in this class, so GetBuildNumber returns 0.
    /// </summary>
    private int buildNumber;
    public void Initialize()
    {
        
    }

    public int GetBuildNumber()
    {
        return buildNumber;
    }

    public void LogEvent(string eventStr, string key, string value)
    {
        Debug.Log(string.Format("LogEvent:{0}, {1}, {2}", eventStr, key, value));
    }

    public void ReportEvent(string category, string action, string label)
    {
        Debug.Log(string.Format("ReportEvent:{0}, {1}, {2}", category, action, label));
    }

    public void ReportRealTimeEvent(string category, string action, string label)
    {
        Debug.Log(string.Format("ReportRealTimeEvent:{0}, {1}, {2}", category, action, label));
    }

    public void RecordAppEvent(string name)
    {
        Debug.Log(string.Format("RecordAppEvent:{0}", name));
    }

    public void RecordLog(string str)
    {
        Debug.Log(string.Format("RecordLog:{0}", str));
    }

    public void RecordWin(bool isFirst)
    {
        if (!hasWon)
        {
            hasWon = true;
            if (isFirst)
            {
                Debug.Log("RecordFirstWin");
            }
        }
    }

    public void RecordGameWinForRating()
    {
        Debug.Log("RecordGameWinForRating");
    }

    public bool IsAdFreeUser()
    {
        return false;
    }

    public string GetReferKeyword()
    {
        return null;
    }

    public bool ShowRatingIfNecessary()
    {
        return false;
    }

	public void ShowGameCenter(bool isShowLocalVideo, int level, bool isWin, string imgPath, string videoPath, string ink)
	{

	}

    public string GetCachedPath()
    {
        return Application.persistentDataPath;
    }

    public string GetImageSavePath()
    {
        // Same folder as the Android fallback path, but this version creates it if it does not
        // exist.
        string imageSavePath = Path.Combine(Path.Combine(Application.persistentDataPath, "StreamingAssets"), "ScreenShotImage");
        if (!Directory.Exists(imageSavePath))
        {
            Directory.CreateDirectory(imageSavePath);
        }

        return imageSavePath;
    }

    public string GetVideoSavePath()
    {
        // Joined with "/" to match the Android fallback; the folder is created before it is
        // returned.
        string videoSavePath = Application.persistentDataPath + "/StreamingAssets/Video";
        if (!Directory.Exists(videoSavePath))
        {
            Directory.CreateDirectory(videoSavePath);
        }

        return videoSavePath;
    }

    public void DeleteSharedVideoFile(string videoPath)
    {

    }

    public bool IsFileExist(string path)
    {
        return File.Exists(path);
    }

    public void BuyCoin(string sku)
    {
    }

    public void ContactUs()
    {
        Debug.Log("ContactUs");
    }

    public void ShareApp()
    {
        Debug.Log("ShareApp");
    }

    public void RateUs()
    {
    }

    public string GetVersionName()
    {
        return "1.0";
    }

    public void ShareImage(string filePath)
    {
        Debug.Log(string.Format("ShareImage:{0}", filePath));
    }

    public bool IsDeviceEnableRecord()
    {
        return true;
    }

    public void ClearVideoCacheFile()
    {
        Debug.Log("ClearVideoCacheFile");
    }

    public void ShowToastAndroid(string msg)
    {
        Debug.Log("showToastAndroid,"+ msg);
    }

    public string GetAppName()
    {
        Debug.Log("GetAppName");
        return "appname";
    }

    public void LogMsg(string msg)
    {
        Debug.Log(msg);
    }

    public void RecordWelBackShown()
    {
    }

    public int GetWelBackRewardCount()
    {
        return 0;
    }

    public string GetLevelConfigString()
    {
        return string.Empty;
    }

    public bool CheckLevelConfigUpdate()
    {
        // Reports no level config update, unlike the Android class, which reports true when its
        // bridge is missing.
        return false;
    }

    public bool GetSwitch(string name)
    {
        // Every named switch reads as on, so all switch-gated features are turned on by default.
        return true;
    }

    public void LoadAd(int viewId)
    {
    }

    public void ShowAd(int viewId)
    {
    }

    public bool IsAdLoaded(int viewId)
    {
        return false;
    }

    public bool IsAdLoadedWhenShow(int viewId)
    {
        return false;
    }

    public bool IsLoadAdOnVideoClose(int viewId)
    {
        return false;
    }

    public string GetConfigString(bool isForce)
    {
        return null;
    }

    public bool IsFromHintVideoNotify()
    {
        return false;
    }

    public bool IsFromThreestarNotify()
    {
        return false;
    }

    public bool IsFromLoginRewardNotify()
    {
        return false;
    }

    public bool IsFromUnlockNextChapterNotify()
    {
        return false;
    }

    public int GetRecommendLevel()
    {
        // Always recommends level 1, while the Android class returns 0 when its bridge is missing.
        return 1;
    }

    public void RecordMaxLevelCount(int count)
    {
    }

    public void RecordPassedLevelInfos(string info)
    {
    }

    public void RecordNone3StarPassedLevel(int level)
    {
    }

    public void RecordMaxPassedLevel(int level)
    {
    }

    public void ResetCurLevelRetryTimes()
    {
    }

    public void RecordCurLevelFailureTimes()
    {
    }
}
