/*
 * Keeps one lazily created shared instance that adds up ink used, retries and failures for one
 * level at a time. Recording a different level resets every counter first, and the log string
 * reports totals only for the level recorded last.
 */
using UnityEngine;

// 关卡未完成消耗墨水数， 配合消耗墨水balance log使用
public class LevelInkData
{
	private static LevelInkData instance = null;
	public static LevelInkData Instance
	{
		get
		{
			if (instance == null)
				instance = new LevelInkData();
			return instance;
		}
	}
	// 关卡
	private int currentLevel;
	// 关卡消墨水带上首次游玩的消墨水
	private int currentConsumedInk;
	// 重玩次数
	private int retryCount;
	// 失败次数 = 一次游玩内的无解重玩+游戏失败的无解关闭+游戏中失败的无解重玩
	private int failCount;
	
	public void RecordUnfinishedLevel(int level, int ink)
	{
		if (level != currentLevel)
		{
			currentConsumedInk = 0;
			retryCount = 0;
			failCount = 0;
		}
		currentLevel = level;
		currentConsumedInk += ink;
		retryCount++;
	}

	public void RecordFailLevel(int level)
	{
		if (level != currentLevel)
		{
			currentConsumedInk = 0;
			retryCount = 0;
			failCount = 0;
		}
		currentLevel = level;
		failCount++;
	}

	// 共计失败次数
	public int GetFailCount()
	{
		return failCount;
	}

	public void Clear()
	{
		currentLevel = 0;
		currentConsumedInk = 0;
		retryCount = 0;
		failCount = 0;
	}

	// 总墨水@总重玩次数
	public string GetWastedInkLog(int level)
	{
		if (currentLevel != level)
		{
			return "0@1";
		}
		// Two unfinished records of 5 and 7 ink give "12@3", since the retry count plus one counts
		// every play.
		return string.Format("{0}@{1}", currentConsumedInk, retryCount + 1);
	}
}
