/*
 * Reads the count for item 800 from ServerData's ItemHolder and finds its fixed data by category
 * and ID; both depend on Awake having set m_Category and m_ItemId. There is no useItem override,
 * so the base version returns false. addItem leaves the stored count untouched.
 */
using calvonor;

public class Item0800 : ItemBase {

    #region 変数・プロパティ

    /// <summary>
    /// アイテム保持データ
    /// </summary>
    private ItemHolder itemHolder { get { return serverData.userItemData; } }

    /// <summary>
    /// アイテムID
    /// </summary>
    private int m_ItemId;

    #endregion


    #region メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake() {
        base.Awake();
        m_ItemId = 800;
    }

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public override void addItem(int i_Num,bool i_IsBuy=false) {
    }


    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public override int havingNum {
        // An absent ID is first registered with 0, so reading the count can add an entry to the
        // shared dictionary.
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
    /// Looks up the fixed item row using m_Category, 3 after base.Awake, and ID 800.
    /// </summary>
    public FixedItemData.Param findItemData() {
        return SingletonMono<FixedData>.instance.itemData.findFromItemId(m_Category,m_ItemId);
    }

    #endregion
}
