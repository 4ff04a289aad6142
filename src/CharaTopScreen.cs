/*
 * Character top menu that routes to deck edit, fusion, selling, the card list and the card book.
 * Awake finds the target screens and builds the scroll view helpers. setup wires the menu buttons
 * and must run before showScreen or startTutorial, because it assigns the alert icon they use.
 * Deck edit and fusion use moveToNext. Selling, the list and the book hide this screen and show
 * their own view. The list and the book share one CommonCharaSelectScreen, which is reconfigured
 * on each entry. showScreen turns on the alert icon when a card book reward can be collected.
 */
using UnityEngine;


/// <summary>
/// キャラメインメニュー画面クラス
/// </summary>
public class CharaTopScreen : ScreenBase
{
    private CommonCharaSelectScreen m_CharaListScreen;      // キャラ選択画面（表示専用）
    private CharaHybridScreen m_CharaHybridScreen;          // 合成画面
    private CharaEditDeckScreen m_DeckEditScreen;           // デッキ編集画面
    private SellCardList m_SellCardList;                    // 売却リスト
    private UISprite m_AlertIcon;                           // コレクションの受け取れないものがある事を示すアラートアイコン
    private CommonGUIController m_CommonRoot;               // Commonのルートオブジェクト
    private FooterMenu m_Footer;                            // フッターメニュー
    private ScrollBarController m_ScrollBarController;      // スクロールバー操作クラス

    //--------------------------------------------------------------------------------
    // プロパティ
    //--------------------------------------------------------------------------------
    public FooterMenu footer { get { return m_Footer; } }

    // モノビヘイビア
    protected override void Awake()
    {
        base.Awake();

        this.m_CharaHybridScreen = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<CharaHybridScreen>();
        this.m_DeckEditScreen = GameObject.Find("CharaEditDeckSD.psd").GetComponent<CharaEditDeckScreen>();
        // Both screens return here. setup assigns preScreen again, since other code can also set
        // these fields.
        this.m_CharaHybridScreen.preScreen = this;
        this.m_DeckEditScreen.preScreen = this;

        m_CommonRoot = GameObject.Find("Common").GetComponent<CommonGUIController>();
        m_CharaListScreen = m_CommonRoot.transform.FindChild("CommonCharaListSD.psd").GetComponent<CommonCharaSelectScreen>();
        m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

        // The sell list is added to the shared character list object, so selling reuses that
        // screen's list.
        m_SellCardList = m_CharaListScreen.gameObject.AddComponent<SellCardList>();

        Transform CharaMenuListScrollView = this.transform.Find("CharaTop/CharaMenuList/ScrollView");

        // スクロールビューセットアップクラスの配置
        CharaMenuListScrollView.gameObject.AddComponent<ScrollViewAnchorSetter>();
        CharaMenuListScrollView.gameObject.AddComponent<ScrollViewRepositioner>();

        m_ScrollBarController = CharaMenuListScrollView.gameObject.AddComponent<ScrollBarController>();
        // The scroll bar is attached here, but its anchor is only set in setup, once the buttons
        // are configured.
        m_ScrollBarController.atach();

        m_SEPlayer = CommonSEPlayer.findComponent();
    }

    public void setup()
    {
        m_CharaHybridScreen.preScreen = this;
        m_DeckEditScreen.preScreen = this;
        this.setButtonEvent();

        m_ScrollBarController.setAnchor();
    }

    /// <summary>
    /// 表示
    /// </summary>
    public override void showScreen()
    {
        base.showScreen();

        m_Footer.footerMessage.loadMessage("MSG_FOOTER_CHARA_MENU");

        // m_AlertIcon is only assigned in setButtonEvent, which means setup has to run before the
        // first showScreen.
        m_AlertIcon.enabled = this.checkAllAvailableCollectionReward();
    }

    /// <summary>
    /// 説明文を表示
    /// </summary>
    public override void showCaption()
    {
        this.captionRoot.charaTopCaption.show(this, null);
    }

    /// <summary>
    /// カードリスト画面を表示する
    /// </summary>
    private void showCardList()
    {
        this.setupCharaListSetting();
        // The footer message is set after setup, because only the collection setup writes its own
        // footer message.
        m_CharaListScreen.footerMessageDefine = "MSG_FOOTER_CHARA_MAIN_LIST";
        m_CharaListScreen.showScreen();
    }

    /// <summary>
    /// カードリスト画面のセットアップ
    /// </summary>
    private void setupCharaListSetting()
    {
        // Every flag is rewritten on each entry. Otherwise the shared screen would keep the
        // collection mode's settings, such as isCollectionList or its dialog, when it opens as the
        // plain list.
        m_CharaListScreen.preScreen = this;

        // 設定
        m_CharaListScreen.charaList.useDeselectButton = false;
        m_CharaListScreen.isMainList = true;
        m_CharaListScreen.isCollectionList = false;
        m_CharaListScreen.disableCardUidSetting = null;
        m_CharaListScreen.charaList.useDeckThumb = false;
        m_CharaListScreen.showConfirmDialogSetting = m_CharaListScreen.charaConfirmDialog.showMainCharaListDialog;
    }

    /// <summary>
    /// カードブック画面のセットアップ
    /// </summary>
    private void setupCharaCollectionSetting()
    {
        m_CharaListScreen.preScreen = this;

        // 設定
        m_CharaListScreen.charaList.useDeselectButton = false;
        m_CharaListScreen.isMainList = true;
        m_CharaListScreen.isCollectionList = true;
        m_CharaListScreen.disableCardUidSetting = null;
        m_CharaListScreen.charaList.useDeckThumb = false;
        m_CharaListScreen.showConfirmDialogSetting = m_CharaListScreen.charaConfirmDialog.showCharaCollectionDialog;
        m_CharaListScreen.footerMessageDefine = "MSG_FOOTER_CHARA_CARD_BOOK";
    }

    /// <summary>
    /// コレクション画面を表示する
    /// </summary>
    private void showCardCollection()
    {
        this.setupCharaCollectionSetting();
        m_CharaListScreen.showScreen();
    }

    // チュートリアル用関数
    // コライダー無効、スクロールビュー無効、コレクションアイコンを消す
    public void startTutorial()
    {
        // With DontRequireReceiver, children that lack setColliderEnaibled are skipped instead of
        // causing an error.
        BroadcastMessage("setColliderEnaibled", false, SendMessageOptions.DontRequireReceiver);
        m_ScrollBarController.myScrollView.enabled = false;
        m_AlertIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// デッキ編集に移動
    /// </summary>
    public void moveToDeckEdit()
    {
        m_NextScreen = m_DeckEditScreen;
        this.moveToNext();
        m_SEPlayer.playTap();
    }

    /// <summary>
    /// 合成に移動
    /// </summary>
    public void moveToHybrid()
    {
        m_NextScreen = m_CharaHybridScreen;
        // The fusion screen's selection is reset before the move, so each entry starts without
        // base or material cards.
        m_CharaHybridScreen.initialize();

        this.moveToNext();
        m_SEPlayer.playTap();
    }

    /// <summary>
    /// 売却に移動
    /// </summary>
    public void moveToSellCard()
    {
        // These three routes hide this screen and show the target directly, instead of going
        // through m_NextScreen and moveToNext.
        hideScreen();
        m_SellCardList.show();
        m_SEPlayer.playTap();
    }

    /// <summary>
    /// 一覧に移動
    /// </summary>
    public void moveToCardList()
    {
        hideScreen();
        this.showCardList();
        m_SEPlayer.playTap();
    }

    /// <summary>
    /// コレクションに移動
    /// </summary>
    public void moveToCardCollection()
    {
        hideScreen();
        this.showCardCollection();
        m_SEPlayer.playTap();
    }

    /// <summary>
    /// ボタンイベント設定
    /// </summary>
    private void setButtonEvent()
    {
        Transform trfRoot = this.transform.Find("CharaTop/CharaMenuList/ScrollView/Items/Item/");

        UIButton deckButton = trfRoot.Find("EditDeck").GetComponent<UIButton>();
        UIButton hybridButton = trfRoot.Find("CharaHybrid").GetComponent<UIButton>();
        UIButton sellButton = trfRoot.Find("CharaSell").GetComponent<UIButton>();
        UIButton listButton = trfRoot.Find("CharaList").GetComponent<UIButton>();
        UIButton collecitonButton = trfRoot.Find("CharaCollection").GetComponent<UIButton>();

        // デッキ編集
        EventDelegate.Set(deckButton.onClick, this.moveToDeckEdit);

        // 合成
        EventDelegate.Set(hybridButton.onClick, this.moveToHybrid);

        // 売却
        EventDelegate.Set(sellButton.onClick, this.moveToSellCard);

        // 一覧
        EventDelegate.Set(listButton.onClick, this.moveToCardList);

        // コレクション
        EventDelegate.Set(collecitonButton.onClick, this.moveToCardCollection);
        
        // UIDragScrollView on each button lets a drag that starts on a button scroll the menu
        // list.
        deckButton.gameObject.AddComponent<UIDragScrollView>();
        hybridButton.gameObject.AddComponent<UIDragScrollView>();
        sellButton.gameObject.AddComponent<UIDragScrollView>();
        listButton.gameObject.AddComponent<UIDragScrollView>();
        collecitonButton.gameObject.AddComponent<UIDragScrollView>();

        m_AlertIcon = trfRoot.Find("AlertIcon").GetComponent<UISprite>();
    }

    /// <summary>
    /// コレクション報酬が受け取れるカードがあればtrueを返す
    /// </summary>
    private bool checkAllAvailableCollectionReward()
    {
        CardBookHolder cardBookHolder = calvonor.SingletonMono<ServerData>.instance.userCardBookData;
        // The loop stops at the first card that is not marked DONE and can be collected. An empty
        // list returns false.
        for (int curCardBookIndex = 0; curCardBookIndex < cardBookHolder.cardBookList.Count; curCardBookIndex++)
        {
            // 報酬受け取り済みなら無視する
            if (cardBookHolder.cardBookList[curCardBookIndex].rewardState == (int)GlobalDefine.CardBookRewardState.DONE)
            {
                continue;
            }

            // 報酬判定
            if (checkAvailableCollectionRewardImpl(cardBookHolder.cardBookList[curCardBookIndex]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 指定されたカードの報酬が受け取れるかを返す
    /// </summary>
    private bool checkAvailableCollectionRewardImpl(CardBookData cardbookData)
    {
        try
        {
            FixedCardData.Param cardData = calvonor.SingletonMono<FixedData>.instance.cardData.findFromCardId(cardbookData.cardId);

            // リリース前はnot available.
            if (cardData.isReleased == false)
            {
                return false;
            }

            // キャラの現在所持レベルを算出してavailableかを判定
            int cardLevel = calvonor.SingletonMono<FixedData>.instance.levelCurveData.getCurrentLevel(cardData.levelCurveId, cardbookData.maxExp, cardData.levelCap);
            if (cardLevel < cardData.initialLimitLevel)
            {
                return false;
            }

            return true;
        }
        catch (UnityException e)
        {
            Debug.LogError(e);            
            return false;
        }
    }
}
