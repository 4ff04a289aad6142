/*
 * Keeps the count for item 900 in ServerData's ItemHolder dictionary and finds the item's fixed
 * data by category and ID. Awake has to run before any member, since it sets m_Category through
 * the base and then the ID, which is 0 until then. addItem adds to an existing entry or creates
 * one with i_Num. havingNum registers 0 for an absent ID. There is no useItem override, so the
 * base returns false.
 */
using calvonor;

public class Item0900 : ItemBase {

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
        // base.Awake sets m_Category to 3, which findItemData uses.
        base.Awake();
        m_ItemId = 900;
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
        // Reading an absent ID adds it with 0: for example, after one read, a later addItem(2)
        // takes the += branch and the count becomes 2.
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
    /// Looks up the fixed item row with the pair (m_Category, m_ItemId), (3, 900) after Awake.
    /// </summary>
    public FixedItemData.Param findItemData() {
        return SingletonMono<FixedData>.instance.itemData.findFromItemId(m_Category,m_ItemId);
    }
}
