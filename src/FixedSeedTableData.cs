using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：種テーブル
/// </summary>
public class FixedSeedTableData : ScriptableObject
{
	/// <summary>
	/// テーブルリスト
	/// </summary>
	public List<Sheet> sheets = new List<Sheet>();

	/// <summary>
	/// テーブル名から、テーブル情報を取得する
	/// </summary>
	/// <returns>テーブル情報</returns>
	/// <param name="tableName">テーブル識別名</param>
	public Sheet findFromTableName(string tableName)
	{
		for (int i = 0; i < sheets.Count; ++i) {
			if (sheets[i].name == tableName) {
				return sheets[i];
			}
		}
		throw new UnityException("Can't find seedTable entity from tableName : " + tableName);
	}
	
	/// <summary>
	/// 種テーブル固定パラメータ
	/// </summary>
	[System.Serializable]
	public class Sheet
	{
		//シート名
		public string name = string.Empty;

		/// <summary>
		/// パラメータリスト
		/// </summary>
		public List<Param> list = new List<Param>();

		/// <summary>
		/// ランダムにカードIDを返却する
		/// </summary>
		public int getRandomCardId()
		{
			// Weighted draw: with rates 3 and 1 the sum is 4 and rand falls in 0..3. Values 0 to 2
			// pick the first card and 3 picks the second.
			int sum = 0;
			for (int i = 0; i < list.Count; i++) {
				// 合計抽選数を算出
				sum += list[i].rate;
			}

			// 0 ～ (合計抽選数 - 1)
			int rand = UnityEngine.Random.Range(0, sum);

			// When the rates sum to zero, including an empty list, rand never drops below zero and
			// the throw below is reached.
			for (int i = 0; i < list.Count; i++) {
				// 抽選数分、滑らせて判定
				rand -= list[i].rate;
				if (rand < 0) {
					return list[i].cardID;
				}
			}
			throw new UnityException("Invalid seed table : " + name);
		}
	}

	/// <summary>
	/// パラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// カードID
		/// </summary>
		public int cardID;

		/// <summary>
		/// レート
		/// </summary>
		public int rate;
	}
}
