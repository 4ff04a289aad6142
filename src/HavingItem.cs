/*
 * Fills one row of the owned-item list. Awake caches the icon sprite and three labels by fixed
 * child names. setData writes the item's name, count and description, loads its icon and renames
 * the row by item id. HavingItemListController searches for that name to reuse a row instead of
 * cloning a new one.
 */
using UnityEngine;

//=========================================================
// 所持アイテムリストのスクロールビュー項目
//=========================================================
public class HavingItem : MonoBehaviour
{
    public UISprite m_ItemIcon;

    public UILabel m_ItemName;

    public UILabel m_HavingItemNum;

    public UILabel m_ExplainText;

	/** Use this for initialization */
	void Awake ()
    {
        //アイテムアイコン
        m_ItemIcon = transform.FindChild("ItemIcon").GetComponent<UISprite>();
        //アイテム名
        m_ItemName = transform.FindChild("ItemName").GetComponent<UILabel>();
        //所持アイテム数
        m_HavingItemNum = transform.FindChild("HavingItemNum").GetComponent<UILabel>();
        //説明
        m_ExplainText = transform.FindChild("ItemExplainText").GetComponent<UILabel>();
	}

    public void setData(int i_CategoryId, int i_ItemId, int i_Num){
        //画像のロード
        imageLoad(i_CategoryId, i_ItemId);

        // Name and description come from the fixed item master, looked up by the category and item
        // id pair.
        FixedItemData.Param itemData = calvonor.SingletonMono<FixedData>.instance.itemData.findFromItemId( i_CategoryId, i_ItemId );

        //アイテム名
        m_ItemName.text = itemData.name;
        //所持アイテム数
        m_HavingItemNum.text = i_Num.ToString();
        //説明
        m_ExplainText.text = itemData.explain;

        //リストの整列のため、ゲームオブジェクト名を変更
        name = i_ItemId.ToString("0000");
    }

    private void imageLoad(int i_CategoryId, int i_ItemId)
    {
        string atlasName = "ItemIcon";
        // The sprite name is the two-digit category followed by the four-digit item id, so
        // category 3 with item 12 gives 030012.
        string spriteName = i_CategoryId.ToString("00") + i_ItemId.ToString("0000");

        GameObject atlasObj = Resources.Load(atlasName) as GameObject;

        // If the atlas prefab does not load, the icon keeps whatever sprite it already had.
        if (atlasObj)
        {
            atlasObj.SendMessage("fitAtlasToResolution", SendMessageOptions.DontRequireReceiver);
            m_ItemIcon.atlas = atlasObj.GetComponent<UIAtlas>();
            m_ItemIcon.spriteName = spriteName;
        }
    }
}
