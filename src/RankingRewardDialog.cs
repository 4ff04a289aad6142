/*
 * Popup that shows one ranking reward item: its name, count and icon. showReward reads the item
 * list and passes the first entry to show. show checks the ids and count, looks up the name in
 * FixedData by category and loads the icon. The OK button runs the hide callback, hides the panel
 * and plays the receive sound. showReward can append one extra callback, and it replaces the
 * previous one so callbacks do not pile up across calls.
 */
using UnityEngine;

public class RankingRewardDialog : MonoBehaviour
{
    private UIPanel m_Panel;
    private UILabel m_ItemName;							//	アイテム名：ItemName
    private UILabel m_ItemNum;							//	報酬数：ItemNum
    private UILabel m_LastWeekRankNum;					//	先週順位：LastWeekRankNum
    private UILabel m_LastWeekPointNum;
    private UIButton m_Button;
    private UISprite m_ItemIcon;
    private ItemIconLoader m_IconLoader;
    /// <summary>
    /// Runs first when OK is pressed, before the panel hides.
    /// </summary>
    private System.Action m_HideCallBack; // 閉じるボタンコールバック
    private CommonSEPlayer m_SEPlayer;
    /// <summary>
    /// The delegate added by the last showReward call, kept so the next call can remove it from the
    /// button.
    /// </summary>
    private EventDelegate m_RewardCallBack;

    #region ACCESSOR

    public UILabel itemNameLabel
    {
        get { return m_ItemName; }
    }

    public UILabel itemNumLabel
    {
        get { return m_ItemNum; }
    }

    public UILabel lastWeekRankNumLabel
    {
        get { return m_LastWeekRankNum; }
    }

    public UILabel lastWeekPoingNumLabel
    {
        get { return m_LastWeekPointNum; }
    }

    public UISprite itemIcon
    {
        get { return m_ItemIcon; }
    }

    public ItemIconLoader iconLoader
    {
        get
        {
            return m_IconLoader;
        }
    }
 
    public System.Action hideCallBack
    {
        set { m_HideCallBack = value; }
    }

    #endregion ACCESSOR

    void Awake()
    {
        Transform Base = transform.FindChild("RankingRewardDialog");
        m_Panel = Base.GetComponent<UIPanel>();
        m_ItemName = Base.FindChild("ItemName").GetComponent<UILabel>();
        m_ItemNum = Base.FindChild("ItemNum").GetComponent<UILabel>();
        m_LastWeekRankNum = Base.FindChild("LastWeekRankNum").GetComponent<UILabel>();
        m_LastWeekPointNum = Base.FindChild("LastWeekPointNum").GetComponent<UILabel>();
        m_Button = Base.FindChild("OkSmall").GetComponent<UIButton>();
        m_ItemIcon = Base.FindChild("Item1/ItemIcon").GetComponent<UISprite>();
        m_IconLoader = Base.FindChild("Item1/ItemIcon").gameObject.AddComponent<ItemIconLoader>();
        m_SEPlayer = CommonSEPlayer.findComponent();
        // Depth 8 sets this panel's draw order among NGUI panels.
        m_Panel.depth = 8;

        // Set replaces every existing OK handler with this one. Any callback that showReward later
        // adds with EventDelegate.Add runs after it.
        EventDelegate.Set
        (
            m_Button.onClick,
            () =>
            {
                if (m_HideCallBack != null)
                {
                    m_HideCallBack();
                }
                hide();
                m_SEPlayer.playRecieveGift();
            }
        );

        // Starts hidden until showReward is called.
        hide();

    }   // Awake

    public void showReward(HttpItemData[] itemData, System.Action callBack = null)
    {
        // Removing the previous reward callback first means each OK press runs at most the latest
        // callBack.
        if (m_RewardCallBack != null)
        {
            m_Button.onClick.Remove(m_RewardCallBack);
            m_RewardCallBack = null;
        }
        int[] categoryID = new int[itemData.Length];
        int[] itemID = new int[itemData.Length];
        int[] itemNum = new int[itemData.Length];
        for (int i = 0; i < itemData.Length; i++)
        {
            categoryID[i] = itemData[i].category_id;
            itemID[i] = itemData[i].item_entity_id;
            itemNum[i] = itemData[i].count;
        }

        // Only index 0 is ever displayed, whether there is one item or several. An empty array
        // shows nothing and adds no callback.
        if(itemData.Length == 1)
        {
            show(categoryID[0], itemID[0], itemNum[0]);
            if (callBack != null)
            {
                m_RewardCallBack = EventDelegate.Add(m_Button.onClick, () => { callBack(); });
            }
        }
        else
        {
            if (categoryID.Length > 1)
            {
                show(categoryID[0], itemID[0], itemNum[0]);
                if (callBack != null)
                {
                    m_RewardCallBack = EventDelegate.Add(m_Button.onClick, () => { callBack(); });
                }
            }
        }
    }   // showReward

    private void show(int categoryId, int itemId, int itemNum)
    {
        // A zero category, item id or count returns before the panel is shown, leaving it hidden
        // or as it was.
        if (categoryId == 0)
        {
            // Error
            return;
        }

        if (itemId == 0)
        {
            // Error
            return;
        }

        if (itemNum == 0)
        {
            // Error
            return;
        }

        show();

        // The raw category id picks the lookup table. Categories other than CARD, SEED, GEM and
        // ITEM keep whatever name text was already there.
        GlobalDefine.CategoryType category = (GlobalDefine.CategoryType)categoryId;

        switch(category)
        {
            case GlobalDefine.CategoryType.CARD:
                m_ItemName.text = calvonor.SingletonMono<FixedData>.instance.cardData.findFromCardId(itemId).cardName;
                break;

            case GlobalDefine.CategoryType.SEED:
                setSeedData(itemId);
                m_ItemName.text = calvonor.SingletonMono<FixedData>.instance.seedData.findFromSeedId(itemId).seedName;
                break;

            case GlobalDefine.CategoryType.GEM:
            case GlobalDefine.CategoryType.ITEM:
                // GEM and ITEM share the item table, which is keyed by both category and item id.
                FixedItemData.Param param = calvonor.SingletonMono<FixedData>.instance.itemData.findFromItemId(categoryId, itemId);
                m_ItemName.text = param.name;
                break;

            default:
                break;
        }

        // The count is prefixed with x, so 3 shows as x3.
        m_ItemNum.text = "x" + itemNum.ToString();
        m_IconLoader.loadIcon(m_ItemIcon, categoryId, itemId);

    }   // show

    private void show()
    {
        m_Panel.gameObject.SetActive(true);
    }   // show

    public void hide()
    {
        m_Panel.gameObject.SetActive(false);
    }   // hide

    private void setSeedData(int seedId)
    {
        FixedSeedData.Param param = calvonor.SingletonMono<FixedData>.instance.seedData.findFromSeedId(seedId);
        m_ItemName.text = param.seedName;

    }   // setSeedData

} // RankingRewardDialog
