using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝石固定データEntity
/// </summary>
public class FixedShopCoinData : ScriptableObject
{
	/// <summary>
	/// 宝石固定データ
	/// </summary>
	public List<Sheet> sheets = new List<Sheet>();

	/// <summary>
	/// 宝石固定データ
	/// </summary>
	public List<Param> param {
		// Always reads the second sheet, so at least two sheets are required. The first sheet is
		// never consulted by these lookups.
		get { return sheets[1].list; }
	}

	/// <summary>
	/// 指定した宝石IDの宝石固定エンティティを取得する
	/// </summary>
	/// <param name="shopItemId">宝石ID</param>
	/// <returns>Param</returns>
	public Param findFromItemId(int shopItemId)
	{
		// Matches on itemId in the second sheet and returns the first hit. A missing id throws.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].itemId == shopItemId) {
				return param[i];
			}
		}
		throw new UnityException("Can't find item entity from shopItemId : " + shopItemId);
	}

	/// <summary>
	/// 指定したプロダクトIDの宝石固定エンティティを取得する
	/// </summary>
	/// <param name="productId">流通テーブルで管理しているプロダクトID</param>
	/// <returns>Param</returns>
	public Param findFromProductId(string productId)
	{
		// String == is ordinal and case-sensitive, so productId must match the table exactly. The
		// first hit wins and a miss throws.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].productId == productId) {
				return param[i];
			}
		}
		throw new UnityException("Can't find item entity from productId : " + productId);
	}

	/// <summary>
	/// Sheet
	/// </summary>
	[System.Serializable]
	public class Sheet
	{
		/// <summary>
		/// シート名
		/// </summary>
		public string name = string.Empty;

		/// <summary>
		/// パラメータリスト
		/// </summary>
		public List<Param> list = new List<Param>();
	}

	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// カテゴリID
		/// </summary>
		public int categoryId;

		/// <summary>
		/// 商品ID
		/// </summary>
		public int itemId;

		/// <summary>
		/// 画像ID
		/// </summary>
		public int imageId;

		/// <summary>
		/// 流通テーブルで管理しているプロダクトID
		/// </summary>
		public string productId;

		/// <summary>
		/// 名称
		/// </summary>
		public string name;

		/// <summary>
		/// 獲得宝石数
		/// </summary>
		public int num;

		/// <summary>
		/// ボーナス宝石数
		/// </summary>
		public int bonus;

		/// <summary>
		/// 価格
		/// </summary>
		public int price;
	}
}
