/*
 * Holds brand rows with a curve id and attack and HP bonus rates. A brand is found by id with a
 * linear scan that throws UnityException on a miss, and getRandom picks a random brand id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：ブランド
/// Excelで記載したデータをまんま表現したスクリプタブル
/// </summary>
public class FixedBrandData : ScriptableObject
{
	/// <summary>
	/// パラメータ
	/// </summary>
	[Serializable]
	public class Param
	{
		public int brandId;
		public string name;
		public int curveId;
		public float atkBonusRate;
		public float hpBonusRate;

		public Param(){
		}
	}

	// スクリプタブルを使うとInspector上で定義したリストが反映されない。
	// シリアライズをつけると干渉してくるので、fieldで普通のフィールドとして定義する。
	public List<Param> param = new List<Param>();

	/// <summary>
	/// ブランドIDから検索
	/// </summary>
	/// <returns>パラメータ</returns>
	/// <param name="brandId">BrandId.</param>
	public FixedBrandData.Param findFromBrandId(int brandId)
	{
		for (int i = 0; i < this.param.Count; i++) 
		{
			if (this.param [i].brandId == brandId) 
			{
				return this.param [i];
			}
		}

		throw new UnityException("Can't find brand entity from id : " + brandId);
	}

	/// <summary>
	/// ランダムな、ブランドIDを取得する
	/// </summary>
	/// <returns>The random.</returns>
	public int getRandom()
	{
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Count - 1 with each row equally likely; on an empty list it yields 0 and the indexing
		// below throws.
		var randomNum = UnityEngine.Random.Range (0, this.param.Count);

		return this.param[randomNum].brandId;
	}
}
