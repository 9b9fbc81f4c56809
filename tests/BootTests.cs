/*
 * Boots the game as its first scene would: the DontDestroyLoader prefab installs the Android
 * platform, creates the bridge, audio and payment objects under their own names, and sets the save
 * paths under DataPath. A second loader made after a scene change is gone within a frame, while
 * the first objects survive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class BootTests : GameTest
{
    [Fact]
    public void LoaderBootsThePersistentObjectsOnceAndKeepsThemAcrossScenes()
    {
        SceneManager.LoadScene("Home");
        GameObject loaderPrefab = Resources.Load<GameObject>("Prefabs/DontDestroyLoader");
        Object.Instantiate(loaderPrefab);

        Assert.IsType<AndroidAPI>(Reg.PlatformAPI);
        AndroidAdBridge bridge = Object.FindObjectOfType<AndroidAdBridge>();
        Assert.Equal("AndroidAdBridge", bridge.name);
        Assert.Same(bridge, AndroidAdBridge.Instance);
        Assert.Equal("AudioManager", Object.FindObjectOfType<AudioManager>().name);
        Assert.Equal("PaymentController", Object.FindObjectOfType<PaymentController>().name);
        // The image path is built with Path.Combine and the video path with forward slashes, so
        // their separators differ on Windows.
        Assert.Equal(System.IO.Path.Combine(DataPath, "StreamingAssets", "ScreenShotImage"), Reg.imgSavedPath);
        Assert.Equal(DataPath + "/StreamingAssets/Video", Reg.videoSavedPath);

        SceneManager.LoadScene("ChapterList");
        GameObject second = Object.Instantiate(loaderPrefab);
        Host.RunFrames(1);

        Assert.True(second == null);
        Assert.Same(bridge, Object.FindObjectOfType<AndroidAdBridge>());
        Assert.Same(bridge, AndroidAdBridge.Instance);
    }
}
