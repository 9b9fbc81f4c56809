/*
 * Defines the contract that a platform backend implements for the game. It covers analytics and
 * event reporting, ads addressed by integer view ids, coin purchases, sharing and rating, file and
 * media paths, remote config strings and named switches, launch-from-notification checks, and
 * level-progress recording. Only signatures are declared here, so any ordering between calls, such
 * as loading an ad before showing it, is set by the implementing class.
 */
using UnityEngine;

public interface IPlatformAPI
{
    void Initialize();
    int GetBuildNumber();
    void LogEvent (string eventStr, string key, string value);

    void ReportEvent(string category, string action, string label);
    void ReportRealTimeEvent(string category, string action, string label);

    void RecordAppEvent (string name);

    void RecordLog(string str);

    void RecordWin(bool isFirst);

    void RecordGameWinForRating();

    bool IsAdFreeUser();

    string GetReferKeyword();

	bool ShowRatingIfNecessary();

	void ShowGameCenter(bool isShowLocalVideo, int level, bool isWin, string imgPath, string videoPath, string ink);

	string GetCachedPath();

	string GetImageSavePath();
	string GetVideoSavePath();

	void DeleteSharedVideoFile(string videoPath);

	bool IsFileExist(string path);

	void BuyCoin(string sku);

	void ContactUs();

	void ShareApp();

	void RateUs();

	string GetVersionName();

	void ShareImage(string filePath);

	bool IsDeviceEnableRecord();

	void ClearVideoCacheFile();

	void ShowToastAndroid(string msg);

	string GetAppName();

	void LogMsg(string msg);

	void RecordWelBackShown();

	int GetWelBackRewardCount();

	string GetLevelConfigString();

	bool CheckLevelConfigUpdate();

	bool GetSwitch(string name);

	/// <summary>
	/// The view id is a plain int, of the same kind as the AdViewIDConstants values.
	/// </summary>
	void LoadAd(int viewId);

	void ShowAd(int viewId);

	bool IsAdLoaded(int viewId);

	bool IsAdLoadedWhenShow(int viewId);

	bool IsLoadAdOnVideoClose(int viewId);

	/// <summary>
	/// The isForce flag is passed straight through, and its meaning is up to the implementer.
	/// </summary>
	string GetConfigString(bool isForce);

	bool IsFromHintVideoNotify();

	bool IsFromThreestarNotify();

	bool IsFromLoginRewardNotify();

	bool IsFromUnlockNextChapterNotify();

	int GetRecommendLevel();

	void RecordMaxLevelCount(int count);

    void RecordPassedLevelInfos(string info);

	void RecordNone3StarPassedLevel(int level);

	void RecordMaxPassedLevel(int level);

	void ResetCurLevelRetryTimes();
	void RecordCurLevelFailureTimes();
}
