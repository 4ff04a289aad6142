/*
 * Keeps the count for item 200 in the ItemHolder dictionary that ServerData exposes, and publishes
 * the ID through itemId. m_ItemId is 0 until Awake runs, so itemId and every dictionary access
 * depend on Awake having run. addItem adds to or creates the entry. useItem only subtracts when
 * the result stays at or above zero, and havingNum registers a 0 entry for an absent ID. After any
 * havingNum read, useItem therefore finds the key and reports a shortage as false rather than
 * logging an error.
 */
using UnityEngine;

public class Item0200 : ItemBase {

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
    //プロパティ
    //======================================================================

    public int itemId { get { return m_ItemId; } }



    //======================================================================
    //メソッド:Private
    //======================================================================

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake() {
        // The base call sets m_Category to 3; the ID is assigned after it.
        base.Awake();
        m_ItemId = 200;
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

            // Example: holding 4 and using 4 leaves 0 and returns true; using 5 returns false with
            // the count unchanged.
            return true;
        }
        // Only an ID with no dictionary entry gets here; the count is not touched.
        Debug.LogError("Not Have itemId:" + m_ItemId);

        return false;
    }

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public override void addItem(int i_Num,bool i_IsBuy=false) {
        //アイテム保持チェック
        if (itemHolder.itemList.ContainsKey(m_ItemId)) {
            //存在してたらそのまま増やす
            itemHolder.itemList[m_ItemId] += i_Num;
        }
        else {
            //存在してなかったら追加
            itemHolder.itemList.Add(m_ItemId, i_Num);
        }
    }


    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public override int havingNum {
        // An absent ID is added with value 0 before the lookup, so the getter changes the shared
        // ItemHolder the first time it runs.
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
}
