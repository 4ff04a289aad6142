using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：レアリティ定義
/// </summary>
public class FixedRareData : ScriptableObject
{
	/// <summary>
	/// レアリティパラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();

	/// <summary>
	/// レアリティIDから指定レアリティのパラメータを取得する
	/// </summary>
	/// <returns>Param</returns>
	/// <param name="rareId">レアリティID</param>
	public Param findFromRareId(int rareId)
	{
		// Linear lookup that returns the first matching rareId, so a repeated id shadows later
		// rows. An undefined id throws instead of returning null.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].rareId == rareId) {
				return param[i];
			}
		}
		throw new UnityException("Can't find rareData entity from rareId : " + rareId);
	}
	
	/// <summary>
	/// レアリティ固定パラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// レアリティID
		/// </summary>
		public int rareId;

		/// <summary>
		/// レアリティ名
		/// </summary>
		public string rareName;

		/// <summary>
		/// 成長時間（秒）
		/// </summary>
		public int growTime;

		/// <summary>
		/// 回復時間（秒）
		/// </summary>
		public int recoveryTime;
	}
}
