/*
 * Exercises the game's utility layer through the shared GameTest fixture: binary caching, file and
 * image IO, the level image cache, ink logging, path generation, the timer, audio, object pooling
 * and the page indicator. Each test sets up its own data under DataPath or through Host and checks
 * the results directly. The timer and pooler tests advance time or build objects through Host, so
 * frame-driven behaviour runs synchronously inside the test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;
using UnityEngine;
using Utils;
using Xunit;
using Object = UnityEngine.Object;

public class UtilTests : GameTest
{
    /// <summary>
    /// Minimal indicator symbol whose UpdateState does nothing; the page indicator test builds it
    /// by its nested type name "UtilTests+Dot".
    /// </summary>
    public class Dot : IndicatorItem
    {
        protected override void UpdateState()
        {
        }
    }

    [Fact]
    public void CacheRoundTripsAndGivesDefaultForAnotherTypeOrNoFile()
    {
        Assert.True(CacheUtil.Save(new List<int> { 3, 1 }, "cache/list.bin"));
        Assert.Equal(new[] { 3, 1 }, CacheUtil.Load<List<int>>("cache/list.bin"));
        // Reading the saved list as a string yields null rather than throwing, and a missing file
        // yields the type's default, here 0.
        Assert.Null(CacheUtil.Load<string>("cache/list.bin"));
        Assert.Equal(0, CacheUtil.Load<int>("cache/none.bin"));
    }

    [Fact]
    public void FilesRoundTripStringsAndBytesAndReportMissingOrBadData()
    {
        string text = Path.Combine(DataPath, "a", "b.txt");
        Assert.True(FileUtil.SaveString(text, "héllo"));
        Assert.True(FileUtil.LoadString(text, out string loaded));
        Assert.Equal("héllo", loaded);
        // A null string is rejected with false instead of writing an empty file.
        Assert.False(FileUtil.SaveString(text, null));

        string bin = Path.Combine(DataPath, "c", "d.bin");
        Assert.True(FileUtil.SaveBin(bin, new byte[] { 1, 2, 255 }));
        Assert.True(FileUtil.LoadBin(bin, out byte[] bytes));
        Assert.Equal(new byte[] { 1, 2, 255 }, bytes);

        // Failed loads report false and also set the out value to null.
        Assert.False(FileUtil.LoadString(Path.Combine(DataPath, "none.txt"), out loaded));
        Assert.Null(loaded);
        Assert.False(FileUtil.LoadBin(Path.Combine(DataPath, "none.bin"), out bytes));
        Assert.Null(bytes);
    }

    [Fact]
    public void ImagePathsPngLoadBilinearResizeAndTheCache()
    {
        Reg.imgSavedPath = Path.Combine(DataPath, "img");
        Reg.videoSavedPath = Path.Combine(DataPath, "video");
        string shots = Path.Combine(DataPath, "StreamingAssets", "ScreenShotImage");
        // Screenshot paths live under StreamingAssets/ScreenShotImage rather than under
        // imgSavedPath, while video and initial screenshot paths follow the Reg settings.
        Assert.Equal(Path.Combine(shots, "level7_sucess.png"), ImageUtil.GetScreenshotFilePath(true, 7));
        Assert.Equal(Path.Combine(DataPath, "video", "appname.mp4"), ImageUtil.GetVideoFilePath());
        Assert.Equal(Path.Combine(DataPath, "img", "ss_level3.png"), ImageUtil.GetInitScreenshotFilePath(3));

        PngBuilder png = PngBuilder.Create(2, 1, true);
        png.SetPixel(new Pixel(0, 0, 0, 255, false), 0, 0);
        png.SetPixel(new Pixel(255, 255, 255, 255, false), 1, 0);
        string file = ImageUtil.GetScreenshotFilePath(true, 7);
        File.WriteAllBytes(file, png.Save());
        Texture2D texture = ImageUtil.LoadImageFromFile(file);
        Assert.Equal(2, texture.width);
        Assert.Equal(1, texture.height);
        // Only the success screenshot was written, so loading the failure path finds no file and
        // returns null.
        Assert.Null(ImageUtil.LoadImageFromFile(ImageUtil.GetScreenshotFilePath(false, 7)));

        Texture2D resized = ImageUtil.Resize(texture, 4, 1);
        Assert.Equal(4, resized.width);
        // Black and white source pixels stretched to four columns give red values 0, 0.5, 1, 1, so
        // samples past the last source pixel stay at white rather than wrapping.
        Assert.Equal(new[] { 0f, 0.5f, 1f, 1f }, resized.GetPixels().Select(c => c.r));

        LevelImageCache.Instance.CacheImage(file, texture);
        LevelImageCache.Instance.CacheImage("", resized);
        Assert.Same(texture, LevelImageCache.Instance.GetCachedImage(file));
        // An empty key is not stored, even after CacheImage was called with it, and an unknown key
        // returns null.
        Assert.Null(LevelImageCache.Instance.GetCachedImage(""));
        Assert.Null(LevelImageCache.Instance.GetCachedImage("other.png"));
    }

    [Fact]
    public void InkLogSumsTriesOfTheLastLevelAndRestartsOnAnother()
    {
        LevelInkData ink = LevelInkData.Instance;
        ink.RecordUnfinishedLevel(3, 5);
        ink.RecordUnfinishedLevel(3, 3);
        ink.RecordFailLevel(3);
        // Two unfinished tries on level 3 wasting 5 and 3 ink, plus one failure, log as "8@3": 8
        // ink over 3 tries. Asking about another level gives "0@1".
        Assert.Equal("8@3", ink.GetWastedInkLog(3));
        Assert.Equal("0@1", ink.GetWastedInkLog(4));
        Assert.Equal(1, ink.GetFailCount());

        ink.RecordFailLevel(4);
        ink.RecordUnfinishedLevel(4, 2);
        // Recording on level 4 restarts the tally, so one failure plus 2 ink reads "2@2" and the
        // fail count stays 1.
        Assert.Equal("2@2", ink.GetWastedInkLog(4));
        Assert.Equal(1, ink.GetFailCount());
        ink.Clear();
        Assert.Equal(0, ink.GetFailCount());
        Assert.Equal("0@1", ink.GetWastedInkLog(4));
    }

    [Fact]
    public void PathsSlerpAroundTheOriginAndSmoothThroughThePoints()
    {
        Vector3[] arc = PathGenerator.GenSlerpPath(new Vector3(2, 1, 0), new Vector3(1, 2, 0), 1, new Vector3(1, 1, 0));
        Assert.Equal(3, arc.Length);
        Assert.Equal(new Vector3(2, 1, 0), arc[0]);
        // The arc runs around (1,1) with radius 1, so the single midpoint sits at 45°, where x = y
        // = 1 + 0.7071.
        Assert.Equal(1.7071f, arc[1].x, 3);
        Assert.Equal(1.7071f, arc[1].y, 3);
        Assert.Equal(new Vector3(1, 2, 0), arc[2]);
        Vector2[] flat = PathGenerator.GenSlerpPath(new Vector2(0, 1), new Vector2(0, -1), 1, new Vector2(0, 0));
        Assert.Equal(new Vector2(0, -1), flat[2]);
        // Opposite vectors still give a midpoint on the unit circle.
        Assert.Equal(1f, flat[1].magnitude, 3);

        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 0, 0) };
        List<Vector3> smooth = PathGenerator.GetSmoothPoints(points);
        // Three points give 20 samples per point, and indices 19 and 39 land on the second and
        // last points, so the curve passes through them. A single point comes back unchanged.
        Assert.Equal(40, smooth.Count);
        Assert.True(Vector3.Distance(points[1], smooth[19]) < 1e-4f);
        Assert.True(Vector3.Distance(points[2], smooth[39]) < 1e-4f);
        Assert.Single(PathGenerator.GetSmoothPoints(new[] { Vector3.one }));

        List<Vector3> move = GetMovePath.GetDiamondMovePath(new Vector3(0, 0, 5), new Vector3(10, 0, 5), ParticleMoveType.Circle);
        Assert.Equal(100, move.Count);
        // The 100 points drop the inputs' z of 5 to 0, and the first point starts within 1 of the
        // origin.
        Assert.All(move, p => Assert.Equal(0f, p.z));
        Assert.True(Vector3.Distance(Vector3.zero, move[0]) < 1f);
    }

    [Fact]
    public void TimerRunsTheTaskOnceAfterItsDelayUnlessItsBehaviourGoes()
    {
        int ran = 0;
        Timer.Schedule(0.5f, () => ran++);
        Host.RunSeconds(0.45f);
        Assert.Equal(0, ran);
        // The task does not run at 0.45 s and runs once by 1.45 s. Without an owner it is hosted
        // on a MonoSingleton MiscManager named "MiscManager".
        Host.RunSeconds(1);
        Assert.Equal(1, ran);
        Assert.Equal("MiscManager", MonoSingleton<MiscManager>.Instance.name);

        MiscManager owner = new GameObject("owner").AddComponent<MiscManager>();
        Timer.Schedule(0.5f, () => ran++, owner);
        // Deactivating the owner's GameObject before the delay keeps the task from running.
        owner.gameObject.SetActive(false);
        Host.RunSeconds(1);
        Assert.Equal(1, ran);
    }

    [Fact]
    public void AudioManagerPlaysStopsPausesResumesAndMutes()
    {
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/AudioManager"));
        AudioManager audio = AudioManager.Instance;
        AudioSource source = Field<AudioSource>(audio, "soundEffect");
        // A resource path that loads no clip leaves the source silent.
        audio.PlaySound("Sounds/none");
        Assert.False(source.isPlaying);
        audio.PlaySound(new AudioClip());
        Assert.True(source.isPlaying);
        audio.PauseSound();
        Assert.False(source.isPlaying);
        audio.ResumeSound();
        Assert.True(source.isPlaying);
        audio.StopSound();
        // After StopSound, ResumeSound does not restart playback.
        audio.ResumeSound();
        Assert.False(source.isPlaying);

        audio.MuteSound(true);
        Assert.Equal(0f, AudioListener.volume);
        audio.MuteSound(false);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void PoolerHandsOutGrowsAndTakesBackDetachedInactiveObjects()
    {
        // Host.Build creates the MonoPoolObject prefab from the JSON description.
        var pool = new MonoPooler<MonoPoolObject>(Host.Build("{\"type\":\"MonoPoolObject\"}"), 0, 2);
        var parent = (RectTransform)new GameObject("parent").transform;
        MonoPoolObject a = pool.NextAvailableObject();
        a.SetParent(parent);
        // Passing false hands out a separate object that stays inactive.
        MonoPoolObject b = pool.NextAvailableObject(false);
        Assert.True(a.gameObject.activeSelf);
        Assert.False(b.gameObject.activeSelf);
        Assert.NotSame(a, b);
        Assert.Equal(1, parent.childCount);

        pool.AddObjectToPool(a);
        Assert.False(a.gameObject.activeSelf);
        // Returning an object to the pool deactivates it and detaches it from its parent, and the
        // next request reuses it.
        Assert.Equal(0, parent.childCount);
        Assert.Same(a, pool.NextAvailableObject());
    }

    [Fact]
    public void PageIndicatorClampsTheSelectionAndReportsOnlyChanges()
    {
        PageIndicator indicator = Host.Build("{\"type\":\"PageIndicator\",\"symbolPrefab\":{\"type\":\"UtilTests+Dot\"}}").GetComponent<PageIndicator>();
        var changes = new List<int>();
        Field<PageIndicator.OnChangeEvent>(indicator, "OnItemChanged").AddListener(p => changes.Add(p.SelectedIndex));
        indicator.Initialize(5, 2);
        indicator.SelectedIndex = 9;
        indicator.SelectedIndex = 7;
        indicator.SelectedIndex = -3;
        indicator.Initialize(0, 2);
        indicator.SelectedIndex = 1;
        // 9 clamps to 4 and reports it, 7 clamps to the same 4 and is not reported, and -3 clamps
        // to 0. After reinitialising with zero items the index stays at 0, giving the third
        // report. The first Initialize reported nothing.
        Assert.Equal(new[] { 4, 0, 0 }, changes);
        Assert.Equal(0, indicator.SelectedIndex);
    }
}
