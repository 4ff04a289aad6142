using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tips固定データEntity
/// </summary>
public class FixedTipsTextData : ScriptableObject
{
    /// <summary>
    /// シート定義
    /// </summary>
	public List<Sheet> sheets = new List<Sheet>();
	
	/// <summary>
	/// 指定したテーブル名の固定エンティティを取得する
	/// </summary>
	/// <param name="tableName">テーブル名</param>
	/// <returns>Sheet</returns>
	public Sheet findFromTableName(string tableName)
	{
		// Sheet names act as keys and the first match wins. An unknown table name throws.
		for (int i = 0; i < sheets.Count; i++) {
			if( sheets[i].name == tableName ) {
		    	return sheets[i];
			}
		}
		throw new UnityException("Can't find bonusTable entity from tableName : " + tableName);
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
		/// Tipsパラメータリスト
		/// </summary>
		public List<Param> list = new List<Param>();
				
		/// <summary>
		/// 指定したTipIDのTip固定エンティティを取得する
		/// </summary>
		/// <param name="i_TipsId">Tip_ID</param>
		/// <returns>Param</returns>
		public Param findFromTipsId(int i_TipsId)
		{
			// Searches only this sheet, so the same tipsId can exist in other sheets without
			// conflict. A miss throws.
			for (int i = 0; i < list.Count; i++) {
				if (list[i].tipsId == i_TipsId) {
		      		return list[i];
				}
			}
			throw new UnityException("Can't find tips entity from tipsId : " + i_TipsId);
		}
	}
	
	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param
    {
		/// <summary>
		/// Tips_ID
		/// </summary>
		public int tipsId;

		/// <summary>
		/// Tips文章
		/// </summary>
		public string text;
	}
}
