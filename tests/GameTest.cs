using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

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
