/*
 * Keeps the count for item 700 in ServerData's ItemHolder dictionary and looks up the item's fixed
 * data by category and ID. Awake sets m_Category through the base and then the ID; every member
 * depends on that, since before it the ID is 0. useItem subtracts only when the count stays
 * non-negative. havingNum inserts a 0 entry for an absent ID, so after any havingNum read useItem
 * never reaches the missing-entry log.
 */
using UnityEngine;
using calvonor;

public class Item0700 : ItemBase {

    //======================================================================
    //変数:Private
    //======================================================================

    /// <summary>
    /// アイテム保持データ
    /// </summary>
    private ItemHolder itemHolder { get { return serverData.userItemData; } }

    /// <summary>
    /// アイテムID
    /// </summary>
    private int m_ItemId;


    //======================================================================
    //メソッド:Private
    //======================================================================

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake() {
        base.Awake();
        m_ItemId = 700;
    }

    /// <summary>
    /// アイテムを使用する
    /// </summary>
    /// <param name="i_Num"></param>
    /// <returns></returns>
    public override bool useItem(int i_Num) {
        //アイテム保持チェック
        if (itemHolder.itemList.ContainsKey(m_ItemId)) {

            //使用可能チェック
            if (itemHolder.itemList[m_ItemId] - i_Num < 0) return false;

            //アイテムを減らす
            itemHolder.itemList[m_ItemId] -= i_Num;

            // Holding 3 and using 2 leaves 1 and returns true; using 4 returns false and leaves 3.
            return true;
        }
        // Reached only when the ID has no dictionary entry.
        Debug.LogError("Not Have itemId:" + m_ItemId);

        return false;
    }

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public override void addItem(int i_Num,bool i_IsBuy=false) {
        Debug.LogWarning("TODO: remove or remake method");
    }


    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public override int havingNum {
        // The getter adds a 0 entry for an absent ID before reading it, changing the shared
        // ItemHolder.
        get {

            //アイテムが無かったら0を返す
            //アイテム保持チェック
            if (!itemHolder.itemList.ContainsKey(m_ItemId)) {

                //所持していないので0を登録
                itemHolder.itemList.Add(m_ItemId, 0);
            }
            return itemHolder.itemList[m_ItemId];
        }
    }

    /// <summary>
    /// Uses m_Category, which is 3 after base.Awake, together with ID 700 as the lookup pair in
    /// FixedData's item table.
    /// </summary>
    public FixedItemData.Param findItemData() {
        return SingletonMono<FixedData>.instance.itemData.findFromItemId(m_Category,m_ItemId);
    }
}
