/// <summary>
/// Both flags are read live from GameRecord: passed at or below MaxPassedLevel, locked above
/// MaxAvailableLevel.
/// </summary>
public struct LevelCellInfo
{
    public int ChapterOrdinal { get; set; }
    public int LevelOrdinal { get; set; }
    public int Level { get; set; }
    public int Star { get; set; }

    public bool IsPassed
    {
        get { return Level <= GameRecord.MaxPassedLevel; }
    }

    public bool IsLocked
    {
        get { return Level > GameRecord.MaxAvailableLevel; }
    }
}
