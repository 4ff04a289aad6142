/*
 * Owns the shared caption object: one named child per caption, plus Back, Sort, two backgrounds
 * and a collision area, and one component for each caption type. Awake caches the shared children,
 * attaches the caption components to this same GameObject, sets the panel depth and hides
 * everything. Screens reach a caption through the read-only properties and call its show. The
 * captions in turn read the shared children through backButton, sortButtonObj and the background
 * properties. Any caption's hide calls allDeactive here.
 */
using UnityEngine;

public class CaptionManager : MonoBehaviour
{

    /// <summary>
    /// These are public, but Awake reassigns all five from the children it finds by name, so
    /// Inspector values are replaced.
    /// </summary>
    public UIButton m_BackButton;
    public SortButtonObject m_SortButton;
    public GameObject m_CaptionBgLong, m_CaptionBgShort, m_CaptionCollisionArea;

    //CharaDetail
    CharaDetailCaption m_CharaDetailCaption;

    //CharaList
    SelectCharatListCaption m_SelectCharaListCaption;
    MainCharaListCaption m_MainCharaListCaption;

    //BattleMapSelectArea
    MapSelectAreaCaption m_MapSelectAreaCaption;

    //BattleResultReward
    ResultRewardCaption m_ResultRewardCaption;

    //FarmRecoveryTop
    RecoveryTopCaption m_RecoveryTopCaption;

    //FarmGrowthSeedList
    SeedSelectCaption m_SeedSelectCaption;


    //ShopTop
    ShopTopCaption m_ShopTopCaption;
    //ShopHavingItemList
    ItemListCaption m_ItemListCaption;

    //ShopItemShopList
    ItemShopCaption m_ItemShopCaption;

    //ShopCoinShoplist
    CoinShopCaption m_CoinShopCaption;

    //CharaTop
    CharaTopCaption m_CharaTopCaption;

    //CharaCharaHybrid
    CharaHybridCaption m_CharaHybridCaption;

    //DeckEditDeck
    DeckEditCaption m_DeckEditCaption;

    //CharaCharaCollection
    CharaCollectionCaption m_CharaCollectionCaption;

    //EtcTop
    EtcTopCaption m_EtcTopCaption;

    //EtcHelp
    EtcHelpCaption m_EtcHelpCaption;

    //EtcProfile
    EtcProfileCaption m_EtcProfileCaption;

    //EtcSetting
    EtcSettingCaption m_EtcSettingCaption;

    //EtcCredit
    EtcCreditCaption m_EtcCreditCaption;

    //EtcInputSerialCode
    EtcInputSerialCodeCaption m_EtcInputSerialCodeCaption;
    EtcInviteCodeCaption m_EtcInviteCodeCaption;

    //HomeMissionList
    HomeMissionCaption m_HomeMissionCaption;

    //HomeGiftList
    HomeGiftCaption m_HomeGiftCaption;

    //HomeRanking
    HomeRankingCaption m_HomeRankingCaption;

    //TitleInfomation
    TitleInformationCaption m_TitleInformationCaption;

    //GachaTop
    GachaTopCaption m_GachaTopCaption;

    /// <summary>
    /// Fetched in Awake; a missing UIPanel makes the depth assignment throw.
    /// </summary>
    UIPanel m_Panel;

    #region property

    /// <summary>
    /// Each getter returns null until Awake has run.
    /// </summary>
    public CharaDetailCaption charaDetailCaption
    {
        get{return m_CharaDetailCaption;}
    }

    public SelectCharatListCaption selectCharatListCaption
    {
        get { return m_SelectCharaListCaption; }
    }

    public MainCharaListCaption mainCharatListCaption
    {
        get { return m_MainCharaListCaption; }
    }

    public MapSelectAreaCaption mapSelectAreaCaption
    {
        get { return m_MapSelectAreaCaption; }
    }

    public ResultRewardCaption resultRewardCaption
    {
        get { return m_ResultRewardCaption; }
    }

    public RecoveryTopCaption recoveryTopCaption
    {
        get { return m_RecoveryTopCaption; }
    }

    public SeedSelectCaption seedSelectCaption
    {
        get { return m_SeedSelectCaption; }
    }

    public ShopTopCaption shopTopCaption
    {
        get { return m_ShopTopCaption; }
    }

    public ItemListCaption itemListCaption
    {
        get { return m_ItemListCaption; }
    }

    public ItemShopCaption itemShopCaption
    {
        get { return m_ItemShopCaption; }
    }

    public CoinShopCaption coinShopCaption
    {
        get { return m_CoinShopCaption; }
    }

    public CharaTopCaption charaTopCaption
    {
        get { return m_CharaTopCaption; }
    }

    public CharaHybridCaption charaHybridCaption
    {
        get { return m_CharaHybridCaption; }
    }

    public DeckEditCaption deckEditCaption
    {
        get { return m_DeckEditCaption; }
    }

    public CharaCollectionCaption charaCollectionCaption
    {
        get { return m_CharaCollectionCaption; }
    }

    public EtcTopCaption etcTopCaption
    {
        get { return m_EtcTopCaption; }
    }

    public EtcHelpCaption etcHelpCaption
    {
        get { return m_EtcHelpCaption; }
    }

    public EtcProfileCaption etcProfileCaption
    {
        get { return m_EtcProfileCaption; }
    }

    public EtcSettingCaption etcSettingCaption
    {
        get { return m_EtcSettingCaption; }
    }

    public EtcCreditCaption etcCreditCaption
    {
        get { return m_EtcCreditCaption; }
    }

    public EtcInputSerialCodeCaption etcInputSerialCodeCaption
    {
        get { return m_EtcInputSerialCodeCaption; }
    }

    public EtcInviteCodeCaption etcInviteCodeCaption
    {
        get { return m_EtcInviteCodeCaption; }
    }

    public HomeMissionCaption homeMissionCaption
    {
        get { return m_HomeMissionCaption; }
    }

    public HomeGiftCaption homeGiftCaption
    {
        get { return m_HomeGiftCaption; }
    }

    public HomeRankingCaption homeRankingCaption
    {
        get { return m_HomeRankingCaption; }
    }

    public TitleInformationCaption titleInformationCaption
    {
        get { return m_TitleInformationCaption; }
    }

    public GachaTopCaption gachaTopCaption
    {
        get { return m_GachaTopCaption; }
    }

    /// <summary>
    /// Template for back buttons: CaptionBase.setBackButton clones it into any caption that lacks a
    /// Back child and copies its position.
    /// </summary>
    public UIButton backButton
    {
        get
        {
            return m_BackButton;
        }
    }

    /// <summary>
    /// The two character-list captions take this into their m_SortButton; show then activates it
    /// and routes its click to the screen's pushTopRightButton.
    /// </summary>
    public SortButtonObject sortButtonObj
    {
        get
        {
            return m_SortButton;
        }
    }

    public GameObject captionBgLong
    {
        get
        {
            return m_CaptionBgLong;
        }
    }

    public GameObject captionBgShort
    {
        get
        {
            return m_CaptionBgShort;
        }
    }

    /// <summary>
    /// Every caption that picks a background also picks this collision area, so show activates it
    /// together with the background.
    /// </summary>
    public GameObject captionCollisionArea
    {
        get
        {
            return m_CaptionCollisionArea;
        }
    }
    #endregion

    void Awake()
    {
        // Each lookup needs that child directly under this object; Find returns null otherwise and
        // the chained gameObject access throws.
        m_BackButton = transform.Find("Back").gameObject.GetComponent<UIButton>();
        // Sort gets a SortButtonObject attached here, and the list captions share this single
        // instance through sortButtonObj.
        m_SortButton = transform.Find("Sort").gameObject.AddComponent<SortButtonObject>();
        m_CaptionBgLong = transform.Find("CaptionBgLong").gameObject;
        m_CaptionBgShort = transform.Find("CaptionBgShort").gameObject;
        m_CaptionCollisionArea = transform.Find("CaptionCollisionArea").gameObject;

        // On an active object AddComponent runs the caption's Awake at once, which fetches this
        // manager and disables the caption until its show. Each type below gets exactly one
        // instance, and their order does not matter since each only reads the manager.
        m_CharaDetailCaption = gameObject.AddComponent<CharaDetailCaption>();

        m_SelectCharaListCaption = gameObject.AddComponent<SelectCharatListCaption>();
        m_MainCharaListCaption = gameObject.AddComponent<MainCharaListCaption>();

        m_MapSelectAreaCaption = gameObject.AddComponent<MapSelectAreaCaption>();

        m_ResultRewardCaption = gameObject.AddComponent<ResultRewardCaption>();

        m_RecoveryTopCaption = gameObject.AddComponent<RecoveryTopCaption>();

        m_SeedSelectCaption = gameObject.AddComponent<SeedSelectCaption>();
        m_ShopTopCaption = gameObject.AddComponent<ShopTopCaption>();

        m_ItemListCaption = gameObject.AddComponent<ItemListCaption>();

        m_ItemShopCaption = gameObject.AddComponent<ItemShopCaption>();

        m_CoinShopCaption = gameObject.AddComponent<CoinShopCaption>();

        m_CharaTopCaption = gameObject.AddComponent<CharaTopCaption>();

        m_CharaHybridCaption = gameObject.AddComponent<CharaHybridCaption>();

        m_DeckEditCaption = gameObject.AddComponent<DeckEditCaption>();

        m_CharaCollectionCaption = gameObject.AddComponent<CharaCollectionCaption>();

        m_EtcTopCaption = gameObject.AddComponent<EtcTopCaption>();

        m_EtcHelpCaption = gameObject.AddComponent<EtcHelpCaption>();

        m_EtcProfileCaption = gameObject.AddComponent<EtcProfileCaption>();

        m_EtcSettingCaption = gameObject.AddComponent<EtcSettingCaption>();

        m_EtcCreditCaption = gameObject.AddComponent<EtcCreditCaption>();

        m_EtcInputSerialCodeCaption = gameObject.AddComponent<EtcInputSerialCodeCaption>();

        m_EtcInviteCodeCaption = gameObject.AddComponent<EtcInviteCodeCaption>();

        m_HomeMissionCaption = gameObject.AddComponent<HomeMissionCaption>();

        m_HomeGiftCaption = gameObject.AddComponent<HomeGiftCaption>();

        m_HomeRankingCaption = gameObject.AddComponent<HomeRankingCaption>();

        m_TitleInformationCaption = gameObject.AddComponent<TitleInformationCaption>();

        m_GachaTopCaption = gameObject.AddComponent<GachaTopCaption>();

        // If Sort starts inactive, activating it lets Unity run Awake on its components before
        // allDeactive hides it again.
        m_SortButton.gameObject.SetActive(true);

        m_Panel = GetComponent<UIPanel>();
        // NGUI draws panels with higher depth over those with lower depth, so 20 sets where the
        // captions stack.
        m_Panel.depth = 20;

        // Everything starts hidden; a caption's show reactivates just the pieces it uses.
        allDeactive();
    }

    /// <summary>
    /// Only direct children are switched off, which also hides everything nested under them,
    /// including back buttons cloned into a caption. Components on this object itself stay enabled.
    /// </summary>
    public void allDeactive()
    {
        foreach(Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

}
