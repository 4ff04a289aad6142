/*
 * Holds stage restriction rows in a serialized list and returns the row whose id matches by
 * scanning it in order, throwing a UnityException when no row matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ制限固定データEntity
/// </summary>
public class FixedStageLimitationData : ScriptableObject
{
	/// <summary>
	/// ステージ制限パラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();
	
	/// <summary>
	/// 指定したステージ制限IDのステージ制限固定エンティティを取得する
	/// </summary>
	/// <param name="limitaitonId">ステージ制限ID</param>
	/// <returns>Param</returns>
	public Param findFromId(int limitaitonId)
	{
		// With duplicate ids the earliest row in the list wins, and an empty list falls straight
		// through to the throw.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].id == limitaitonId) {
				return param[i];
			}
		}
		// A null is never returned, so a caller that may pass an unknown id has to catch this
		// exception.
		throw new UnityException("Can't find stageLimitation entity from id : " + limitaitonId);
	}
	
	/// <summary>
	/// ステージ制限固定パラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		public int id;

		public int typeLimitation;

		public string typeLimitationDescription;

		public bool yellow;

		public bool blue;

		public bool green;

		public bool red;

		public bool white;

		public bool black;

		public int rarityLimitation;

		public string rarityLimitationDescription;

		public bool normal;

		public bool normalPlus;

		public bool rare;

		public bool rarePlus;

		public bool sRare;

		public bool sRarePlus;

		public bool ssRare;

		public int playerLvLimitation;		// プレイヤーLV制限 0は無制限

		public int levelLimitation;

		public int totalCostLimitation;

		public int charaCostLimitation;		// 1キャラのコスト制限 0ならその制限は無し

		public int numberLimitation;		// 出せるキャラ数

		public int turnLimitation;

		public int memberLimitation;

		public string description;
	}
}
