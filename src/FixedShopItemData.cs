using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ショップ内商品固定データEntity
/// </summary>
public class FixedShopItemData : ScriptableObject
{
    /// <summary>
    /// ショップ内商品固定データ
    /// </summary>
	public List<Param> param = new List<Param>();
    
    /// <summary>
    /// 指定したショップ内商品のIDの商品固定エンティティを取得する
    /// </summary>
    /// <param name="shopItemId">ショップ内商品ID</param>
    /// <returns>Param</returns>
    public Param findFromItemId(int shopItemId) {
        // Matches on shopItemId, not itemId, because several rows may share an itemId. The first
        // match wins and a miss throws UnityException.
        for (int i = 0; i < param.Count; i++) {
            if (param[i].shopItemId == shopItemId) {
                return param[i];
            }
        }
        throw new UnityException("Can't find item entity from shopItemId : " + shopItemId);
    }
	
	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param {
		/// <summary>
		/// ショップ内商品ID
		/// </summary>
		public int shopItemId;

		/// <summary>
		/// 商品名
		/// </summary>
		public string name;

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
		/// 交換に必要な数
		/// </summary>
		public int needNum;

		/// <summary>
		/// 交換回数
		/// </summary>
		public int num;

		/// <summary>
		/// 価格
		/// </summary>
		public int price;

		/// <summary>
		/// 説明文
		/// </summary>
		public string explain;

		/// <summary>
		/// 所持 枚・ヶ所
		/// </summary>
		public string havingUnit;
	}
}
