/*
 * Edits party decks one slot at a time. setUp builds the deck list at runtime. Tapping a slot
 * calls showCardList, which records the slot and deck and opens the single-pick character list; a
 * separate button opens the multi-pick list. Leaving, through moveToBack or the caption's back
 * action, first sends every deck to the server in requestEditDeckAPI and only then runs the
 * navigation callback. setUp must run before the multi-select button or showCardList is used,
 * because m_CharaList and m_DeckListController are created there.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラ編成単発選択画面
/// </summary>
public class CharaEditDeckScreen : ScreenBase
{
    private EditDeckCharaList m_CharaList;																	// キャラリスト
    public EditDeckListController m_DeckListController;
    private DeckPageChanger m_DeckPage;
    public SkillDetailWindow m_SkillDetailWindow;															// スキル詳細画面
    public EditDeckStatus m_EditDeckStatus;
    public CommonConfirmDialog m_CommonDialog;
    public CommonGUIController commonRoot;

    /// <summary>
    /// Slot index inside the deck, parsed from the tapped object's name in showCardList.
    /// </summary>
    private int m_SelectDeckCharaNumber;
    /// <summary>
    /// Deck being edited; setUp starts it at the user's last used deck, and requestEditDeckAPI
    /// sends it as last_used_deck_id.
    /// </summary>
    private int m_SelectDeckNumber;
    private FooterMenu m_Footer;                                                                            // フッターメニュー

    private GameObject m_DeckRoot;
    /// <summary>
    /// Set true by showScreen and showCardList, and cleared by hideScreen.
    /// </summary>
    private bool m_IsEdited = false;                                                                        // 編集中かどうか
    #region ACCESSOR

    public CharaDetailScreen m_CharaDetailScreen															// キャラ詳細画面
    {
        get { return commonRoot.charaDetailScreen; }
    }

    public int selectCharaNum
    {
        get { return m_SelectDeckCharaNumber; }
    }

    public int selectDeckNumber
    {
        get { return m_SelectDeckNumber; }
        set { m_SelectDeckNumber = value; }
    }

    public bool isEdited
    {
        get { return m_IsEdited; }
        set { m_IsEdited = value; }
    }

    #endregion ACCESSOR

    #region Unity Method

    protected override void Awake() {
        base.Awake();

        m_SkillDetailWindow = transform.Find("EditDeck/SkillDetailWindow").gameObject.AddComponent<SkillDetailWindow>();
        m_DeckPage = transform.Find("EditDeck/Paging").gameObject.AddComponent<DeckPageChanger>();
        m_EditDeckStatus = transform.Find("EditDeck/DeckStatus").gameObject.AddComponent<EditDeckStatus>();
        m_CommonDialog = GameObject.Find("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
        commonRoot = GameObject.Find("Common").GetComponent<CommonGUIController>();
        m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
        m_IsEdited = false;

        UIButton multiSelectButton = transform.Find("EditDeck/SelectTogether").GetComponent<UIButton>();
        // The delegate reads m_CharaList only when tapped, and that field is assigned in
        // createDeckList, so setUp has to have run first.
        EventDelegate.Set(multiSelectButton.onClick, delegate () {
            m_CharaList.showListMulti();
            m_SEPlayer.playTap();
        });
    }	// Awake

    #endregion Unity Method


    public void startTutorial()
    {
        UIButton backButton = captionRoot.transform.FindChild("Back").GetComponent<UIButton>();
        UIButton deckNameButton = captionRoot.transform.FindChild("DeckEditDeck/EditDeckName").GetComponent<UIButton>();
        UIButton sortButton = captionRoot.transform.Find("Sort/SortBg").GetComponent<UIButton>();
        UIButton multiSelectButton = transform.Find("EditDeck/SelectTogether").GetComponent<UIButton>();

        // Turns off drag scrolling on every deck item so the deck list cannot be scrolled during
        // the tutorial.
        for (int i = 0; i < m_DeckListController.m_DeckItemArray.Length; i++)
        {
            m_DeckListController.m_DeckItemArray[i].transform.FindChild("MemberSettingBgFrame").GetComponent<UIDragScrollView>().enabled = false;
        }

        for (int i = 0; i < m_DeckListController.m_DeckItemArray.Length; i++)
        {
            // Item 0 keeps its colliders; every other deck item receives
            // setColliderEnaibled(false) through BroadcastMessage, and DontRequireReceiver lets
            // children without that method pass silently.
            if (i == 0)
            {
                continue;
            }

            m_DeckListController.m_DeckItemArray[i].transform.BroadcastMessage("setColliderEnaibled", false, SendMessageOptions.DontRequireReceiver);
        }

        backButton.setColliderEnaibled(false);
        deckNameButton.setColliderEnaibled(false);
        sortButton.setColliderEnaibled(false);
        multiSelectButton.setColliderEnaibled(false);
        m_DeckListController.deckLeftButton.setColliderEnaibled(false);
        m_DeckListController.deckRightButton.setColliderEnaibled(false);
        m_DeckListController.allReleaseButton.setColliderEnaibled(false);

        m_CharaList.startTutorial();
        // Only the first deck item enters tutorial mode, matching the one item left enabled above.
        m_DeckListController.m_DeckItemArray[0].BroadcastMessage("startTutorial", SendMessageOptions.DontRequireReceiver);
    }   // startTutorial

    #region method

    public override void showScreen()
    {
        // Deck data is refreshed before the base show so the list is current when it appears.
        m_DeckListController.updateDeck();
        base.showScreen();
        m_Footer.footerMessage.loadMessage("MSG_FOOTER_CHARA_DECK_EDIT");
        loadIcon();
        m_IsEdited = true;
    }	// showScreen

    public override void hideScreen()
    {
        m_SkillDetailWindow.hideWindow();
        base.hideScreen();
        m_IsEdited = false;
    }	// hideScreen

    public override void showCaption()
    {
        ScreenManager manager = calvonor.SingletonMono<ScreenManager>.instance;
        // When screen history exists, the caption's back action saves the decks and then lets the
        // ScreenManager go back; with no history the caption gets no such action.
        if (manager.history.Count > 0) {
            captionRoot.deckEditCaption.show(this, delegate() {
                StartCoroutine(requestEditDeckAPI(manager.moveToBack));
            });
        } else {
            captionRoot.deckEditCaption.show(this);
        }
    }	// showCaption


    /// <summary>
    /// 初期セット
    /// </summary>
    public void setUp()
    {
        // The first page shown follows the last used deck held in the server-side user data.
        selectDeckNumber = calvonor.SingletonMono<ServerData>.instance.userData.lastUseDeckID;
        createDeckList();
        m_DeckPage.changePage(selectDeckNumber);
    }   // setUp

    private void loadIcon()
    {
        m_DeckListController.loadIcon();
    }

    /// <summary>
    /// 各デッキのリストが、タッチされた段階で出現するため、Awake文脈では作れない
    /// </summary>
    private void createDeckList()
    {
        m_DeckRoot = new UnityEngine.GameObject("PlayerDeckList");
        // The new root is parented under EditDeck and given unit scale, zero local position and
        // this screen's layer, so it sits in the same UI space as the screen.
        m_DeckRoot.transform.parent = transform.FindChild("EditDeck");
        m_DeckRoot.transform.localScale = Vector3.one;
        m_DeckRoot.transform.localPosition = Vector3.zero;
        m_DeckRoot.layer = gameObject.layer;

        m_DeckRoot.AddComponent<EditPlayerDeckList>();
        // This path runs through the PlayerDeckList object created just above, so the lookup
        // depends on a Root child being there once EditPlayerDeckList has been added.
        m_DeckListController = transform.Find("EditDeck/PlayerDeckList/Root").GetComponent<EditDeckListController>();
        m_DeckListController.initialize();

        m_CharaList = gameObject.AddComponent<EditDeckCharaList>();
        m_DeckListController.loadIcon();
    }	// createDeckList

    /// <summary>
    /// リスト呼び出し
    /// </summary>
    public void showCardList(GameObject obj)
    {
        // Both numbers come from object names: a slot named 2 under a parent named 3 selects slot
        // 2 of deck 3. A non-numeric name makes int.Parse throw a FormatException.
        m_SelectDeckCharaNumber = int.Parse(obj.name);
        m_SelectDeckNumber = int.Parse(obj.transform.parent.name);

        m_CharaList.showListSingle();
        m_IsEdited = true;
    }

    #endregion method

    /// <summary>
    /// 1つ前の画面に戻る
    /// </summary>
    public override void moveToBack()
    {
        StartCoroutine(requestEditDeckAPI(hide));
    }   // moveToBack

    /// <summary>
    /// デッキ編成API要求送信
    /// </summary>
    private IEnumerator requestEditDeckAPI(System.Action action)
    {
        DeckEditAPI.Request req = new DeckEditAPI.Request();
        // The request carries all decks from ServerData, not only the one being edited.
        req.decks = calvonor.SingletonMono<ServerData>.instance.userDeckData.getDbDeckData();
        req.last_used_deck_id = selectDeckNumber;
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestDeckEdit(req, null));

        // When the web API sets pushDialogDispose after the request, the callback is skipped and
        // no navigation happens.
        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose) {
            yield break;
        }
        if (action == null) {
            yield break;
        }
        action();
    }

    /// <summary>
    /// hideの実体
    /// </summary>
    private void hide()
    {
        hideScreen();
        // Returns to whatever screen is recorded in m_PreScreen after this one hides.
        m_PreScreen.showScreen();
    }	// hide

    public void showCapOverDialog()
    {
        m_CommonDialog.smallConfirmDialog.ShowDialogOk();
        m_CommonDialog.smallConfirmDialog.SetTextFromDefine("MSG_CHARA_COST_CAP_OVER");
        // Depth 29 sets the dialog camera's draw order; the OK button is wired only to hide the
        // dialog.
        m_CommonDialog.smallConfirmDialog.setCameraDepth(29);
        EventDelegate.Set(m_CommonDialog.smallConfirmDialog.buttonOk.onClick, m_CommonDialog.smallConfirmDialog.HideDialog);
    }
}
