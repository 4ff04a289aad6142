/*
 * Keeps the count for item 100 in the shared ItemHolder dictionary reached through ServerData,
 * keyed by m_ItemId. Awake must run first, because until then m_ItemId is 0 and every lookup would
 * use key 0. addItem adds to an existing entry or creates one. useItem subtracts only when the
 * count stays non-negative. havingNum inserts a 0 entry when none exists, so reading havingNum
 * before useItem makes useItem take the shortage check instead of logging an error.
 */
using UnityEngine;

public class Item0100 : ItemBase {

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
        // base.Awake sets m_Category to 3 before the item ID is assigned.
        base.Awake();
        m_ItemId = 100;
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

            // Reached only when the held count covers i_Num: holding 5 and using 3 leaves 2 and
            // returns true, while using 6 returns false and leaves 5.
            return true;
        }
        // Reached only when the dictionary has no entry for this ID at all; nothing is changed.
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
        // Reading the count writes to the dictionary: an absent ID gets a 0 entry, so this getter
        // has a side effect on the shared ItemHolder.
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
