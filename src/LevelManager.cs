/*
 * Holds the level and chapter tables parsed from a JSON config, created lazily on first access to
 * Instance. The constructor prefers a config string from the platform API. It falls back to the
 * bundled Resources file Config/all_levels when that string is empty, fails to parse or yields no
 * levels. CheckForUpdate can later re-parse a newer platform config. The lookup methods then map
 * between level IDs, 1-based play orders and chapters.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager
{
    private static LevelManager instance;

    private List<ChapterInfo> allChapterInfos;
    private Dictionary<int, LevelInfo> allLevelInfosDict;
    /// <summary>
    /// Level IDs in play order; position i holds the level whose order is i + 1.
    /// </summary>
    private List<int> allLevelOrders;

    private LevelManager()
    {
        string configStr = Reg.PlatformAPI.GetLevelConfigString();
        if (string.IsNullOrEmpty(configStr))
        {
            LoadFromUnity();
        }
        else
        {
            try
            {
                JSONNode rootJson = JSON.Parse(configStr);
                ParseConfig(rootJson);
                // ParseConfig catches its own exceptions, so a failed parse shows up here as the
                // dictionary still being null.
                if (allLevelInfosDict == null)
                {
                    LoadFromUnity();
                }
            }
            catch (Exception)
            {
                LoadFromUnity();
            }
        }
    }

    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }
    }

    private void LoadFromUnity()
    {
        try
        {
            var configFile = Resources.Load<TextAsset>("Config/all_levels");
            JSONNode rootJson = JSON.Parse(configFile.text);
            ParseConfig(rootJson);
        }
        catch (Exception)
        {
            Reg.PlatformAPI.LogMsg("ParseConfig from unity Failed");
        }
    }

    public void CheckForUpdate()
    {
        bool updated = Reg.PlatformAPI.CheckLevelConfigUpdate();
        if (updated)
        {
            string configStr = Reg.PlatformAPI.GetLevelConfigString();
            if (!string.IsNullOrEmpty(configStr))
            {
                JSONNode root = JSON.Parse(configStr);
                ParseConfig(root);
            }
        }
    }

    void ParseConfig(JSONNode jsonNode)
    {
        try
        {
            // Everything is built into temporary collections first, so an exception partway
            // through leaves the previously loaded tables in place.
            Dictionary<int, LevelInfo> tempAllLevelInfosDict = new Dictionary<int, LevelInfo>();
            List<int> tempAllLevelOrders = new List<int>();
            foreach (JSONNode levelNode in jsonNode["levels"].AsArray)
            {
                LevelInfo levelInfo = new LevelInfo(levelNode);
                tempAllLevelInfosDict[levelInfo.ID] = levelInfo;
            }

            List<ChapterInfo> tempAllChapterInfos = new List<ChapterInfo>();
            int chapterOrdinal = 1;
            foreach (JSONNode chapterNode in jsonNode["chapters"].AsArray)
            {
                // Each chapter receives the ordinal its first level should have and the shared
                // order list being built.
                ChapterInfo chapter = new ChapterInfo(chapterOrdinal, chapterNode, tempAllLevelOrders);
                // Chapters with no levels are dropped and do not advance the ordinal; a chapter
                // ending at ordinal 10 makes the next kept chapter start at 11.
                if (chapter.Levels.Count > 0)
                {
                    tempAllChapterInfos.Add(chapter);
                    chapterOrdinal = chapter.LastLevelOrdinal + 1;
                }
            }
            //set value in 1 frame.
            if(this.allLevelInfosDict != null)
            {
                this.allLevelInfosDict.Clear();
                this.allLevelInfosDict = null;
            }

            this.allLevelInfosDict = tempAllLevelInfosDict;
            if (this.allLevelOrders != null)
            {
                this.allLevelOrders.Clear();
                this.allLevelOrders = null;
            }
            this.allLevelOrders = tempAllLevelOrders;

            if (this.allChapterInfos != null)
            {
                this.allChapterInfos.Clear();
                this.allChapterInfos = null;
            }
            this.allChapterInfos = tempAllChapterInfos;
        }
        catch (Exception)
        {
            Reg.PlatformAPI.LogMsg("Parse Level Config failed");
            Debug.Log("Parse Level Config failed!");
        }
    }

    /// <summary>
    /// Returns the level's star thresholds, or 200, 400, 600 when no config is loaded or the ID is
    /// unknown; LevelUI reads the first three entries.
    /// </summary>
    public List<int> GetLevelScaleValueForStars(int levelId)
    {
        if (allLevelInfosDict != null && allLevelInfosDict.ContainsKey(levelId))
        {
            return allLevelInfosDict[levelId].StarScales;
        }

        List<int> defaultStarScales = new List<int>();
        defaultStarScales.Add(200);
        defaultStarScales.Add(400); 
        defaultStarScales.Add(600);
        return defaultStarScales;
    }

    #region Level & Chapter & Index

    /// <summary>
    /// Takes a 1-based chapter number; numbers above the chapter count give null.
    /// </summary>
    public ChapterInfo GetChapterByIndex(int chapterOrdinal)
    {
        return chapterOrdinal <= allChapterInfos.Count ? allChapterInfos[chapterOrdinal - 1] : null;
    }

    public List<ChapterInfo> GetAllChapters()
    {
        return allChapterInfos;
    }

    /// <summary>
    /// Maps a 1-based play order to a level ID; an order past the end is reported as an event and
    /// yields 0.
    /// </summary>
    public int GetRealLevelId(int order)
    {
        if (order <= allLevelOrders.Count)
        {
            return allLevelOrders[order - 1];
        }
        else
        {
            Reg.PlatformAPI.ReportEvent("idEr", "" + order, string.Empty);
            return 0;
        }
    }

    /// <summary>
    /// Linear search over the play order; an ID not found yields order 1.
    /// </summary>
    public int GetOrderById(int levelId)
    {
        int max = allLevelOrders.Count;
        for (int i = 0; i < max; i++)
        {
            if (allLevelOrders[i] == levelId)
            {
                return i + 1;
            }
        }
        return 1;
    }

    public ChapterInfo GetChapterInfoByID(int chapterID)
    {
        return allChapterInfos.Find(x => x.ID == chapterID);
    }

    public ChapterInfo GetChapterInfoByLevel(int level)
    {
        return allChapterInfos.Find(x => x.StartLevelOrdinal <= level && x.LastLevelOrdinal >= level);
    }

    /// <summary>
    /// Finds the chapter whose opening threshold is reached but the next chapter's is not;
    /// thresholds 0, 30, 60 with 40 stars give the second chapter. The last chapter is never
    /// returned, so stars at or above its threshold, or a single-chapter list, give null.
    /// </summary>
    public ChapterInfo GetChapterInfoByStars(int stars)
    {
        for (int i = 0; i < allChapterInfos.Count - 1; i++)
        {
            if (stars >= allChapterInfos[i].LowestStarOfOpening && stars < allChapterInfos[i + 1].LowestStarOfOpening)
            {
                return allChapterInfos[i];
            }
        }

        return null;
    }

    /// <summary>
    /// First chapter in list order whose opening threshold is above the star count; null when every
    /// chapter is open.
    /// </summary>
    public ChapterInfo GetFirstLockedChapterInfoByStars(int stars)
    {
        return allChapterInfos.Find(x => stars < x.LowestStarOfOpening);
    }

    /// <summary>
    /// Unlike GetChapterByIndex, this index is 0-based.
    /// </summary>
    public ChapterInfo GetChapterInfoByIndex(int chapterIndex)
    {
        return chapterIndex < allChapterInfos.Count ? allChapterInfos[chapterIndex] : null;
    }

    public LevelInfo GetLevelInfoByID(int levelID)
    {
        return allLevelInfosDict.ContainsKey(levelID) ? allLevelInfosDict[levelID] : null;
    }

    /// <summary>
    /// levelOrdinal is the 0-based position within the chapter: a chapter starting at 11 with level
    /// 13 gives 2. When no chapter contains the level, both outputs are 1 and the method returns
    /// false.
    /// </summary>
    public bool TryGetChapterAndLevelOrdinal(int level, out int chapterOrdinal, out int levelOrdinal)
    {
        int chapterOrder = allChapterInfos.FindIndex(x => x.StartLevelOrdinal <= level && x.LastLevelOrdinal >= level);
        if (chapterOrder >= 0)
        {
            chapterOrdinal = chapterOrder + 1;
            levelOrdinal = level - allChapterInfos[chapterOrder].StartLevelOrdinal;
            return true;
        }
        else
        {
            chapterOrdinal = levelOrdinal = 1;
            return false;
        }
    }

    #endregion
}
