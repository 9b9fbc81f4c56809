using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs. Levels here are ordinals, the 1-based positions in
/// LevelManager's level order, not real level ids.
/// </summary>
public static class GameRecord
{
    private static bool ordinalsLoaded;
    private static int currentChapterOrdinal;
    private static int currentLevelOrdinal;

    public static int CoinCount
    {
        get { return CPlayerPrefs.GetInt(PrefKeys.USER_COIN_COUNT, 0); }
    }

    public static void AddCoin(int coins)
    {
        SetCoinCount(CoinCount + coins);
    }

    /// <summary>
    /// The count never goes below 0.
    /// </summary>
    public static void SubCoin(int coins)
    {
        SetCoinCount(Mathf.Max(0, CoinCount - coins));
    }

    private static void SetCoinCount(int count)
    {
        CPlayerPrefs.SetInt(PrefKeys.USER_COIN_COUNT, count);
        CPlayerPrefs.Save();
        Reg.EventDispatcher.DispatchEventWith(AppEventType.CoinCountChanged, count);
    }

    public static int CurrentLevel
    {
        get { return CPlayerPrefs.GetInt(PrefKeys.USER_CURRENT_LEVEL, 1); }
    }

    /// <summary>
    /// 1-based. Until SetCurrentLevel or a setter runs, both ordinals come from the saved current
    /// level.
    /// </summary>
    public static int CurrentChapterOrdinal
    {
        get
        {
            LoadOrdinals();
            return currentChapterOrdinal;
        }
        set
        {
            LoadOrdinals();
            currentChapterOrdinal = value;
        }
    }

    /// <summary>
    /// The level's place in its chapter, as LevelManager.TryGetChapterAndLevelOrdinal gives it.
    /// </summary>
    public static int CurrentLevelOrdinal
    {
        get
        {
            LoadOrdinals();
            return currentLevelOrdinal;
        }
        set
        {
            LoadOrdinals();
            currentLevelOrdinal = value;
        }
    }

    public static void SetCurrentLevel(int level)
    {
        CPlayerPrefs.SetInt(PrefKeys.USER_CURRENT_LEVEL, level);
        LevelManager.Instance.TryGetChapterAndLevelOrdinal(level, out currentChapterOrdinal, out currentLevelOrdinal);
        ordinalsLoaded = true;
    }

    private static void LoadOrdinals()
    {
        if (!ordinalsLoaded)
        {
            LevelManager.Instance.TryGetChapterAndLevelOrdinal(CurrentLevel, out currentChapterOrdinal, out currentLevelOrdinal);
            ordinalsLoaded = true;
        }
    }

    public static int MaxPassedLevel
    {
        get { return CPlayerPrefs.GetInt(PrefKeys.USER_MAX_PASSED_LEVEL, 0); }
    }

    /// <summary>
    /// The level after MaxPassedLevel, held back to the last level of the last chapter the
    /// collected stars open, and to the level count.
    /// </summary>
    public static int MaxAvailableLevel
    {
        get
        {
            int nextLevel = MaxPassedLevel + 1;
            List<ChapterInfo> chapters = LevelManager.Instance.GetAllChapters();
            if (chapters == null || chapters.Count == 0)
            {
                return nextLevel;
            }

            int levelCount = chapters[chapters.Count - 1].LastLevelOrdinal;
            int lastOpenedLevel = 0;
            foreach (ChapterInfo chapter in chapters)
            {
                if (chapter.IsUnlocked)
                {
                    lastOpenedLevel = chapter.LastLevelOrdinal;
                }
            }
            return Mathf.Min(nextLevel, Mathf.Min(lastOpenedLevel, levelCount));
        }
    }

    public static int GetStarsInLevel(int level, int defaultStars)
    {
        return CPlayerPrefs.GetInt(PrefKeys.PREF_KEY_LEVEL_STAR + level, defaultStars);
    }

    /// <summary>
    /// Also moves the collected total by the change.
    /// </summary>
    public static void SetStarsInLevel(int level, int stars)
    {
        int oldStars = GetStarsInLevel(level, 0);
        CPlayerPrefs.SetInt(PrefKeys.PREF_KEY_LEVEL_STAR + level, stars);
        CPlayerPrefs.SetInt(PrefKeys.USER_STAR_AMOUNT, GetStarsCollected() + stars - oldStars);
    }

    public static int GetStarsCollected()
    {
        return CPlayerPrefs.GetInt(PrefKeys.USER_STAR_AMOUNT, 0);
    }

    /// <summary>
    /// A first win of the level raises MaxPassedLevel; the platform hears whether it was one.
    /// </summary>
    public static void Win(int level)
    {
        bool isFirst = level > MaxPassedLevel;
        if (isFirst)
        {
            CPlayerPrefs.SetInt(PrefKeys.USER_MAX_PASSED_LEVEL, level);
        }
        Reg.PlatformAPI.RecordWin(isFirst);
    }

    public static void Save()
    {
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// Saves, then hands the max passed level on to the platform.
    /// </summary>
    public static void SaveLevelRecords()
    {
        CPlayerPrefs.Save();
        Reg.PlatformAPI.RecordMaxPassedLevel(MaxPassedLevel);
    }

    public static int GetRealLevelId(int level)
    {
        return LevelManager.Instance.GetRealLevelId(level);
    }

    public static int GetOrderById(int levelId)
    {
        return LevelManager.Instance.GetOrderById(levelId);
    }

    public static string GetLevelName(int level)
    {
        return string.Format("Level {0}", level);
    }

    public static ChapterInfo GetFirstLockedChapterInfo()
    {
        return LevelManager.Instance.GetFirstLockedChapterInfoByStars(GetStarsCollected());
    }
}
