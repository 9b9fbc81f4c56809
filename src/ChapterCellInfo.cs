/// <summary>
/// Describes a ten-level chapter from its number and GameRecord.MaxAvailableLevel. Take chapter 2
/// (levels 11-20) with MaxAvailableLevel 14: it is not locked (11 &gt; 14 is false) and not passed
/// (20 &lt; 14 is false), so GetPassedLevelText gives 14 - 11 = "3/10".
/// </summary>
public struct ChapterCellInfo
{
    public int Chapter { get; set; }

    // e.g. 1-10
    public string GetChapterName()
    {
        return string.Format("{0}-{1}", Chapter * 10 - 9, Chapter * 10);
    }

    // e.g. 1
    public int GetStartLevel()
    {
        return Chapter * 10 - 9;
    }

    public string GetPassedLevelText()
    {
        int passedLevel = IsLocked ? 0 : (IsPassed ? 10 : (GameRecord.MaxAvailableLevel - GetStartLevel()));
        return string.Format("{0}/10", passedLevel);
    }

    public bool IsPassed
    {
        get { return Chapter * 10 < GameRecord.MaxAvailableLevel; }
    }

    public bool IsLocked
    {
        get { return Chapter * 10 - 9 > GameRecord.MaxAvailableLevel; }
    }
}
