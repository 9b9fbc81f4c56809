/*
 * Checks the platform layer and the level data read from it. AndroidAPI run off Android returns
 * fixed fallbacks and writes nothing to the log, while the default Reg.PlatformAPI creates its
 * folders and prints its calls. LevelManager builds its chapter and level tables from the
 * platform's config string when that string parses, and from the bundled levels otherwise.
 * CheckForUpdate takes a new table only when the platform reports an update and the new string is
 * valid.
 */
using System.IO;
using Xunit;

public class PlatformTests : GameTest
{
    /// <summary>
    /// Chapter order sets the level ordinals: 1 is level 5, 2 is level 3, 3 is level 4. Chapter 9
    /// has no levels and is left out of the chapter list.
    /// </summary>
    internal const string Config = "{\"levels\": [{\"id\": 5, \"star_config\": [300, 600, 900]}, {\"id\": 3, \"star_config\": [1]}, {\"id\": 4, \"star_config\": [2]}]," +
        " \"chapters\": [{\"id\": 7, \"unlock_stars\": 0, \"levels\": [5, 3]}, {\"id\": 9, \"levels\": []}, {\"id\": 8, \"unlock_stars\": 4, \"levels\": [4]}]}";

    [Fact]
    public void AndroidApiOffAndroidFallsBackWithoutCallingJava()
    {
        AndroidAPI api = new AndroidAPI();
        api.Initialize();
        File.WriteAllText(Path.Combine(DataPath, "a.png"), "x");

        Assert.Equal(DataPath, api.GetCachedPath());
        // The video path is joined with a forward slash and the image path with Path.Combine; here
        // neither call creates its folder.
        Assert.Equal(Path.Combine(DataPath, "StreamingAssets", "ScreenShotImage"), api.GetImageSavePath());
        Assert.Equal(DataPath + "/StreamingAssets/Video", api.GetVideoSavePath());
        Assert.False(Directory.Exists(Path.Combine(DataPath, "StreamingAssets")));
        Assert.True(api.IsFileExist(Path.Combine(DataPath, "a.png")));
        Assert.False(api.IsFileExist(Path.Combine(DataPath, "b.png")));
        Assert.Equal("drawlines", api.GetAppName());
        Assert.False(api.GetSwitch("game_center"));
        Assert.False(api.IsDeviceEnableRecord());
        // With no config from the platform, the string is empty and the update check returns true.
        Assert.Equal(string.Empty, api.GetLevelConfigString());
        Assert.True(api.CheckLevelConfigUpdate());
        Assert.Null(api.GetConfigString(true));
        Assert.False(api.IsAdFreeUser());
        Assert.False(api.IsAdLoaded(AdViewIDConstants.Hint));
        Assert.False(api.IsAdLoadedWhenShow(AdViewIDConstants.Hint));
        Assert.False(api.IsLoadAdOnVideoClose(AdViewIDConstants.Hint));

        api.ShowToastAndroid("hi");
        api.ReportEvent("a", "b", "c");
        api.RecordWin(true);
        api.LoadAd(AdViewIDConstants.Hint);
        api.ShowAd(AdViewIDConstants.Hint);
        api.BuyCoin("coin_1");
        // None of the void calls above reach the log.
        Assert.Equal(string.Empty, Log);
    }

    [Fact]
    public void EditorPlatformCreatesItsFoldersAndPrintsItsCalls()
    {
        IPlatformAPI api = Reg.PlatformAPI;

        string images = api.GetImageSavePath();
        string videos = api.GetVideoSavePath();
        Assert.Equal(Path.Combine(DataPath, "StreamingAssets", "ScreenShotImage"), images);
        Assert.Equal(DataPath + "/StreamingAssets/Video", videos);
        // This platform creates both folders, and a second call returns the same image path.
        Assert.True(Directory.Exists(images));
        Assert.True(Directory.Exists(videos));
        Assert.Equal(images, api.GetImageSavePath());

        Assert.Equal("appname", api.GetAppName());
        Assert.True(api.GetSwitch("game_center"));
        Assert.True(api.IsDeviceEnableRecord());
        Assert.False(api.CheckLevelConfigUpdate());
        Assert.Equal(1, api.GetRecommendLevel());
        api.ShowToastAndroid("hi");
        api.ReportEvent("a", "b", "c");
        api.RecordWin(false);
        api.RecordWin(true);
        Assert.Contains("showToastAndroid,hi", Log);
        Assert.Contains("ReportEvent:a, b, c", Log);
        // Neither RecordWin call logs RecordFirstWin here.
        Assert.DoesNotContain("RecordFirstWin", Log);
    }

    [Fact]
    public void LevelsComeFromThePlatformStringInChapterOrder()
    {
        Reg.PlatformAPI = new TestPlatform { Config = Config };
        LevelManager levels = LevelManager.Instance;

        Assert.Equal(new[] { 7, 8 }, levels.GetAllChapters().ConvertAll(c => c.ID));
        Assert.Equal(3, levels.GetChapterInfoByID(8).StartLevelOrdinal);
        // GetRealLevelId maps an ordinal to a level id; ordinal 4 is past the three levels, so it
        // returns 0 and reports an idEr event.
        Assert.Equal(3, levels.GetRealLevelId(2));
        Assert.Equal(0, levels.GetRealLevelId(4));
        Assert.Contains("ReportEvent:idEr, 4, ", Log);
        // GetOrderById maps back from an id, and an unknown id yields 1; an unknown level also
        // gets the thresholds 200, 400, 600.
        Assert.Equal(3, levels.GetOrderById(4));
        Assert.Equal(1, levels.GetOrderById(99));
        Assert.Equal(new[] { 300, 600, 900 }, levels.GetLevelScaleValueForStars(5));
        Assert.Equal(new[] { 200, 400, 600 }, levels.GetLevelScaleValueForStars(99));

        // GetChapterInfoByLevel takes an ordinal: 3 is level 4, in chapter 8. GetChapterByIndex
        // counts from 1 and GetChapterInfoByIndex from 0, so index 1 gives 7 and 8.
        Assert.Equal(8, levels.GetChapterInfoByLevel(3).ID);
        Assert.Equal(7, levels.GetChapterByIndex(1).ID);
        Assert.Equal(8, levels.GetChapterInfoByIndex(1).ID);
        Assert.Null(levels.GetChapterByIndex(3));
        // With 3 stars, chapter 7 is the last open one and chapter 8, needing 4, the first locked;
        // at 4 stars none is locked.
        Assert.Equal(7, levels.GetChapterInfoByStars(3).ID);
        Assert.Equal(8, levels.GetFirstLockedChapterInfoByStars(3).ID);
        Assert.Null(levels.GetFirstLockedChapterInfoByStars(4));

        int chapter, level;
        // Ordinal 3 is chapter 2, level index 0 within it; ordinal 4 fails and leaves (1, 1) in
        // the outs.
        Assert.True(levels.TryGetChapterAndLevelOrdinal(3, out chapter, out level));
        Assert.Equal((2, 0), (chapter, level));
        Assert.False(levels.TryGetChapterAndLevelOrdinal(4, out chapter, out level));
        Assert.Equal((1, 1), (chapter, level));
    }

    [Fact]
    public void ABadOrMissingPlatformStringFallsBackToTheBundledLevels()
    {
        // AndroidAPI off Android gives an empty string; the others give text that is not JSON and
        // JSON without a levels list.
        foreach (IPlatformAPI api in new IPlatformAPI[] { new AndroidAPI(), new TestPlatform { Config = "not json" },
            new TestPlatform { Config = "{\"levels\": 1}" } })
        {
            ResetWorld();
            Reg.PlatformAPI = api;

            // Each case falls back to the bundled 12 chapters, where chapter 12 opens at 220 stars
            // and level 120 has thresholds 795, 1590 and 2385.
            Assert.Equal(12, LevelManager.Instance.GetAllChapters().Count);
            Assert.Equal(220, LevelManager.Instance.GetChapterInfoByID(12).LowestStarOfOpening);
            Assert.Equal(120, LevelManager.Instance.GetRealLevelId(120));
            Assert.Equal(new[] { 795, 1590, 2385 }, LevelManager.Instance.GetLevelScaleValueForStars(120));
        }
    }

    [Fact]
    public void CheckForUpdateTakesOnlyAnAnnouncedValidConfig()
    {
        TestPlatform api = new TestPlatform();
        Reg.PlatformAPI = api;
        LevelManager levels = LevelManager.Instance;

        // A valid config alone changes nothing while the platform reports no update.
        api.Config = Config;
        levels.CheckForUpdate();
        Assert.Equal(12, levels.GetAllChapters().Count);

        api.Update = true;
        levels.CheckForUpdate();
        Assert.Equal(2, levels.GetAllChapters().Count);
        Assert.Equal(5, levels.GetRealLevelId(1));

        // With the update flag still set, an invalid or empty string is rejected and the table
        // from the last update stays.
        api.Config = "{\"levels\": 1}";
        levels.CheckForUpdate();
        api.Config = string.Empty;
        levels.CheckForUpdate();
        Assert.Equal(2, levels.GetAllChapters().Count);
        Assert.Equal(5, levels.GetRealLevelId(1));
    }
}
