/*
 * Keeps item counts keyed by item entity id, filled from database rows; single-row updates insert
 * or replace.
 */
using UnityEngine;
using System.Collections.Generic;
using calvonor;

[System.Serializable]
public class ItemHolder
{
    /// <summary>
    /// アイテム一覧　Key=AssetId,Value=Count
    /// </summary>
  	private Dictionary<int, int> m_ItemList;

    /// コンストラクタ
    public ItemHolder()
    {
		m_ItemList = new Dictionary<int,int>();
    }
    
    /// コンストラクタ
    public ItemHolder( DbItemData[] datas )
    {
		m_ItemList = new Dictionary<int,int>();
        foreach (DbItemData data in datas)
        {
            // Dictionary.Add throws on a repeated item_entity_id, so the rows must have distinct
            // ids.
            m_ItemList.Add(data.item_entity_id, data.count);
        }
    }

    /// データベースの値を設定
    public void applyDbData(DbItemData data)
    {
        // Replaces the count rather than adding to it, e.g. 3 held and a row of 5 leaves 5.
        if( m_ItemList.ContainsKey( data.item_entity_id ) ){
            m_ItemList[ data.item_entity_id ] = data.count;
        }
        else{
            m_ItemList.Add( data.item_entity_id, data.count);
        }
    }
	
	/// データベースの値を設定
	public void applyDbData(DbItemData[] data)
	{
		for(int i = 0; i < data.Length; i++)
		{
			this.applyDbData(data[i]);
		}
	}

	/// 所持アイテム情報の受け渡し( Key=AssetId,Value=Count)
	public Dictionary<int, int> itemList { get { return m_ItemList; } }
}
