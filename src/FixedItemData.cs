/*
 * Lists items and finds one by the pair of category ID and item ID with a linear scan, throwing
 * when no row matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムデータ
/// </summary>
public class FixedItemData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Param
	{
        public int				categoryId		= 0 ;			// カテゴリーID
        public int				itemId			= 0 ;			// アイテムID
		public string			name;			// 名称
        public string 			explain;			// 説明文
        public string			unit;			// 単位名
	}

	public List<Param>		param		= new List<Param>();

	////////////////////////////////////////
	//	操作

    /// <summary>
    /// アイテムエンティティ検索
    /// </summary>
    /// <param name="i_CategoryId"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public FixedItemData.Param findFromItemId( int i_CategoryId, int itemId )
    {
        for( int i = 0; i < param.Count; i++ )
        {
			// Both IDs must match, so the same itemId can exist under different categories; the
			// error message names only the itemId.
			if ( param[i].itemId == itemId && param[i].categoryId == i_CategoryId  )
            {
				return param[i];
            }
        }

		throw new UnityException ( "Can't find item entity from itemId : " + itemId );
    }
}
