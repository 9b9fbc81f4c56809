using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh PERSISTENT_DATA_PATH, an empty engine, the editor platform and no static
/// state left from the test before. Console output (Debug.Log, DefaultAPI's toasts) is captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        ResetWorld();
        Reg.PlatformAPI = new DefaultAPI();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        ResetWorld();
        Directory.Delete(DataPath, true);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>
    /// A restart of the game: the engine and the game's statics go, saved data stays.
    /// </summary>
    protected static void ResetWorld()
    {
        Host.Reset();
        foreach (Type type in new[] { typeof(DialogManager), typeof(LevelManager), typeof(VideoController), typeof(ShopManager), typeof(LevelImageCache), typeof(LevelInkData) })
        {
            SetStatic(type, "instance", null);
        }
        SetStatic(typeof(DontDestroyLoader), "isLoaded", false);
        SetStatic(typeof(GameRecord), "ordinalsLoaded", false);
        SetStatic(typeof(ChallengeRecord), "coinCount", 0);
        Reg.EventDispatcher = new Dispatch.EventDispatcher();
        Reg.PlatformAPI = null;
        Reg.videoRecordStatus = false;
        Reg.imgSavedPath = null;
        Reg.videoSavedPath = null;
        Reg.isWin = false;
        NatCorderU.Core.Replay.StopRecording();
        AudioListener.volume = 1f;
    }

    private static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>
    /// Opens a dialog from its prefab through DialogManager and finds the live one.
    /// </summary>
    protected static T Show<T>(DialogType type, DialogContext context, DialogShowOption option = DialogShowOption.STACK) where T : DialogBase
    {
        DialogManager.Instance.ShowDialog(type, context, option);
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Reads a serialized field, as a test looking at the built prefab would.
    /// </summary>
    protected static T Field<T>(object owner, string name)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
        }
        throw new ArgumentException(name);
    }
}

/// <summary>
/// The editor platform answering what a test sets where Java would answer, and noting the requests
/// Java would carry out (loads, shows, purchases, the game centre).
/// </summary>
public class TestPlatform : DefaultAPI, IPlatformAPI
{
    public readonly List<string> Calls = new List<string>();
    public string Config;
    public bool Update;
    public bool AdFree;
    public bool AdLoaded;
    public int ReloadViewId = -1;

    public new string GetLevelConfigString() { return Config; }
    public new bool CheckLevelConfigUpdate() { return Update; }
    public new bool IsAdFreeUser() { return AdFree; }
    public new bool IsAdLoaded(int viewId) { return AdLoaded; }
    public new bool IsLoadAdOnVideoClose(int viewId) { return viewId == ReloadViewId; }
    public new void LoadAd(int viewId) { Calls.Add("load" + viewId); }
    public new void ShowAd(int viewId) { Calls.Add("show" + viewId); }
    public new void BuyCoin(string sku) { Calls.Add("Buy " + sku); }

    public new void ShowGameCenter(bool isShowLocalVideo, int level, bool isWin, string imgPath, string videoPath, string ink)
    {
        Calls.Add(string.Format("GameCenter {0} {1} {2}", isShowLocalVideo, level, ink));
    }
}
