/*
 * Holds one present's title, description, category, item, count and deadline, all copied from a
 * database row.
 */
using UnityEngine;

[System.Serializable]
public class Present
{
    /// 締め切り
    public System.DateTime limitedDate;

	/// プレゼントのタイトル
	public string title;

	/// プレゼントの種類
	public int categoryId;
	
	/// プレゼントの説明
	public string explain;
	
	/// プレゼントの個数
	public int num;
	
	/// プレゼントID
	public int presentId;
	
	/// アイテムID
	public int itemId;
    
    /// コンストラクタ
    public Present(DbPresentData data)
    {
        applyDbData(data);
    }

	/// ローカルDBから復元
	public void applyDbData(DbPresentData data)
	{
		this.title = data.title;
		this.explain = data.description;
		this.presentId = data.present_id;
		// The deadline is parsed from the received_at field, and the count is cast to int.
		this.limitedDate = System.DateTime.Parse( data.received_at );
		this.categoryId = data.category_id;
		this.itemId = data.item_entity_id;
		this.num = (int)data.count;
	}
}
