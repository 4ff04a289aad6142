using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ランキング固定データEntity
/// </summary>
public class FixedRankingData : ScriptableObject
{
    /// <summary>
    /// ランキングパラメータリスト
    /// </summary>
	public List<Param> param = new List<Param>();
	
	/// <summary>
	/// 指定したランキングIDのパラメータを取得する
	/// </summary>
	/// <returns>Param</returns>
	/// <param name="rankingId">ランキングID</param>
	public Param findFromRankingId(int rankingId)
	{
		// Returns the first row with this rankingId, so duplicates after it are unreachable. A
		// missing id throws UnityException instead of yielding null.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].rankingId == rankingId) {
				return param[i];
			}
		}
		throw new UnityException("Can't find rankingData entity from rankingId : " + rankingId);
	}
	
	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// ランキングID
		/// </summary>
		public int rankingId;

		/// <summary>
		/// ランキング報酬説明文
		/// </summary>
		public string rewardDescription;

		/// <summary>
		/// ランキングルール説明文
		/// </summary>
		public string ruleDescription;
	}
}
