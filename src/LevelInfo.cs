/*
 * Builds one level's ID and per-star score list from a JSON node, then reads that list from its
 * end.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 单个等级的信息
/// </summary>
public class LevelInfo
{
	public LevelInfo(JSONNode jsonNode)
	{
		ID = jsonNode["id"].AsInt;
		StarScales = new List<int>();
		foreach(JSONNode starNode in jsonNode["star_config"].AsArray)
		{
			StarScales.Add(starNode.AsInt);
		}
	}
	
	//关卡编号
	public int ID{ get; protected set; }
	
	//每颗星比例配置
	public List<int> StarScales { get; set; }
	//有多少颗星星
	public int NumStarScales { get { return StarScales != null ? StarScales.Count : 0; } }
	/// <summary>
	/// 获取星级的星星达标分数
	/// </summary>
	/// <returns>The star scale.</returns>
	/// <param name="stars">Stars.</param>
	public int GetStarScale(int stars)
	{
		// With three entries, stars 1 reads index 2, stars 2 reads index 1, and stars 3 or more
		// reads index 0. Stars of zero or less count as 1.
		return stars >= NumStarScales ? StarScales[0]: StarScales[NumStarScales - Mathf.Max(1, stars)];
	}
}
