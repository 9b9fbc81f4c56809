using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One chapter of the level config: {"id", "name", "unlock_stars", "levels": [level ids]}.
/// </summary>
public class ChapterInfo
{
    /// <summary>
    /// Appends the chapter's level ids to levelOrders, which builds LevelManager's level order.
    /// </summary>
    public ChapterInfo(int startLevelOrdinal, JSONNode chapterNode, List<int> levelOrders)
    {
        ID = chapterNode["id"].AsInt;
        Name = chapterNode["name"].Value;
        LowestStarOfOpening = chapterNode["unlock_stars"].AsInt;
        StartLevelOrdinal = startLevelOrdinal;
        Levels = new List<int>();
        foreach (JSONNode levelNode in chapterNode["levels"].AsArray)
        {
            Levels.Add(levelNode.AsInt);
        }
        levelOrders.AddRange(Levels);
    }

    public int ID { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// Real level ids in play order.
    /// </summary>
    public List<int> Levels { get; private set; }

    public int StartLevelOrdinal { get; private set; }

    public int LastLevelOrdinal
    {
        get { return StartLevelOrdinal + Levels.Count - 1; }
    }

    public int StartLevelID
    {
        get { return Levels[0]; }
    }

    /// <summary>
    /// The stars needed to open the chapter.
    /// </summary>
    public int LowestStarOfOpening { get; private set; }

    public bool IsUnlocked
    {
        get { return GameRecord.GetStarsCollected() >= LowestStarOfOpening; }
    }

    public bool IsPassed
    {
        get { return LastLevelOrdinal <= GameRecord.MaxPassedLevel; }
    }

    public int OwnedStars
    {
        get
        {
            int stars = 0;
            for (int level = StartLevelOrdinal; level <= LastLevelOrdinal; level++)
            {
                stars += GameRecord.GetStarsInLevel(level, 0);
            }
            return stars;
        }
    }

    public int TotalStars
    {
        get { return Levels.Count * 3; }
    }
}
