/*
 * A Unity dialog that shows one chosen card, switches between two button groups by the list that
 * opened it, and passes detail and select requests up to its owning select screen. Awake finds
 * children by name, adds components and wires every click handler. setupDialog must run before any
 * show method, because selectCardData is read from the list object it stores. The lock toggle
 * sends a lock or unlock request in a coroutine and then copies the toggle value into the card and
 * its icons. refresh re-syncs those icons after the lock state changes.
 */
using System.Collections;
using calvonor;
using UnityEngine;

public class CharaConfirmDialog : MonoBehaviour
{
    /// <summary>
    /// Found in Awake as the grandparent's component; showDetail, selectChara and the dialog
    /// re-show calls all go through it.
    /// </summary>
    private CommonCharaSelectScreen m_CharaSelectScreen;
    private CommonCharaSelectScreen charaSelectScreen { get { return m_CharaSelectScreen; } }

    public GameObject m_ButtonMainCharaList;
    public GameObject m_ButtonSelectCharaList;
    public CharaConfirmDialogCharaInfo m_CharaInfo;
    /// <summary>
    /// Stays null until setupDialog runs, so selectCardData is null before then.
    /// </summary>
    private CharaSelectListObject m_SelectCharaListObj;
    public CardData selectCardData { get { return (m_SelectCharaListObj == null) ? null : m_SelectCharaListObj.cardData; } }
    public UIButton m_CloseButton;
    public UIButton m_SelectCharaButton;
    public UIButton m_SelectCharaViewDetailButton;
    public UIButton m_MainCharaViewDetailButton;
    public UIToggle m_LockIcon;
    private UIPanel m_Panel;
    /// <summary>
    /// Stored by setupDialog only to be passed to m_CharaInfo.setup when a list dialog is shown.
    /// </summary>
    private bool m_UseDeckThumb;
    private OutOfAreaCollider m_OutOfAreaColl;
    public OutOfAreaCollider outOfAreaColl
    {
        get { return m_OutOfAreaColl; }
        set { m_OutOfAreaColl = value; }
    }
    private UISprite m_DialogBg;

    #region Unity message.
    void Awake()
    {
        // Assumes the dialog sits exactly two levels below the object holding
        // CommonCharaSelectScreen.
        m_CharaSelectScreen = transform.parent.parent.GetComponent<CommonCharaSelectScreen>();

        m_ButtonMainCharaList = transform.FindChild("ButtonMainCharaList").gameObject;
        m_ButtonSelectCharaList = transform.FindChild("ButtonSelectCharaList").gameObject;
        // キャラ情報
        m_CharaInfo = transform.FindChild("CharaInfo").gameObject.AddComponent<CharaConfirmDialogCharaInfo>();
        m_LockIcon = m_CharaInfo.transform.FindChild("LockIcon").GetComponent<UIToggle>();
        // 閉じるボタン
        m_CloseButton = transform.FindChild("Close").GetComponent<UIButton>();
        // キャラ詳細表示ボタン
        m_MainCharaViewDetailButton = m_ButtonMainCharaList.transform.FindChild("ViewCharaDetail").GetComponent<UIButton>();
        m_SelectCharaViewDetailButton = m_ButtonSelectCharaList.transform.FindChild("ViewCharaDetail").GetComponent<UIButton>();
        // 決定ボタン
        m_SelectCharaButton = m_ButtonSelectCharaList.transform.FindChild("SelectChara").GetComponent<UIButton>();
        // ダイアログBg
        m_DialogBg = transform.FindChild("DialogBg").GetComponent<UISprite>();
        // Gives the background sprite a click collider of its current size; autoResizeBoxCollider
        // keeps the collider matching the sprite if it is resized later.
        var m_DialogBgCollider = m_DialogBg.gameObject.AddComponent<BoxCollider>();
        m_DialogBgCollider.size = m_DialogBg.localSize;
        m_DialogBg.autoResizeBoxCollider = true;
        // 選択不可領域
        var m_UnselectableArea = transform.FindChild("UnselectableArea");
        m_OutOfAreaColl = m_UnselectableArea.gameObject.AddComponent<OutOfAreaCollider>();
        // A click on the unselectable area acts like the close button: it hides the dialog and
        // plays the cancel sound.
        m_OutOfAreaColl.onClick = () => {
            close();
            CommonSEPlayer.findComponent().playCancel();
        };

        // イベント登録
        var se = CommonSEPlayer.findComponent();
        // Lockアイコン
        var btn = m_LockIcon.GetComponent<UIButton>();
        // EventDelegate.Set replaces any delegates already on the list, so running Awake again
        // does not stack handlers.
        EventDelegate.Set(btn.onClick, () =>
        {
            setLockStatus();
            se.playTap();
        });
        // 閉じるボタン
        EventDelegate.Set(m_CloseButton.onClick, () =>
        {
            close();
            se.playCancel();
        });
        // キャラ詳細表示ボタン
        EventDelegate.Set(m_MainCharaViewDetailButton.onClick, () => 
        {
            showDetail();
            se.playTap();
        });
        EventDelegate.Set(m_SelectCharaViewDetailButton.onClick, () => 
        { 
            showDetail(); 
            se.playTap(); 
        });
        // 決定ボタン
        EventDelegate.Set(m_SelectCharaButton.onClick, () =>
        {
            selectChara();
            se.playTap();
        });
        // Cached here so Start can change the panel depth.
        m_Panel = GetComponent<UIPanel>();
    }
    void Start()
    {
        // ギルドバナー表示時、アラートダイアログより手前に押し出されてしまうため、depthを変更.
        m_Panel.depth = 5;
    }

    #endregion
    #region Public method.
    public void close()
    {
        gameObject.SetActive(false);
    }

    public void showDetail()
    {
        m_CharaSelectScreen.showDetail(selectCardData);
    }
    /// <summary>
    /// instantTween is true here so the first value set snaps into place; refresh and the lock
    /// coroutines turn it off so later changes animate.
    /// </summary>
    public void setupDialog(CharaSelectListObject i_CharaListObj, bool i_UseDeckThumb)
    {
        m_SelectCharaListObj = i_CharaListObj;
        m_UseDeckThumb = i_UseDeckThumb;
        m_LockIcon.instantTween = true;
        m_LockIcon.value = selectCardData.isLocked;
    }
    public void selectChara()
    {
        m_CharaSelectScreen.selectCard(selectCardData);
    }

    /// <summary>
    /// The main-list variant shows the detail-only button group together with the lock toggle.
    /// </summary>
    public void showMainCharaListDialog()
    {
        // キャラ情報
        m_CharaInfo.setup(selectCardData, m_UseDeckThumb);
        // ボタン
        m_ButtonMainCharaList.SetActive(true);
        m_ButtonSelectCharaList.SetActive(false);
        // Lockアイコン
        m_LockIcon.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }
    public void showSelectCharaListDialog()
    {
        m_CharaInfo.setup(selectCardData, m_UseDeckThumb);
        m_ButtonMainCharaList.SetActive(false);
        m_ButtonSelectCharaList.SetActive(true);
        m_LockIcon.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }
    /// <summary>
    /// All four of these variants show the select-list dialog and turn the select button back on,
    /// since outside code can reach that button through buttonSelectChara.
    /// </summary>
    public void showHybridSelectMaterialCharaDialog()
    {
        showSelectCharaListDialog();
        m_SelectCharaButton.isEnabled = true;
    }
    public void showHybridSelectBaseCharaDialog()
    {
        showSelectCharaListDialog();
        m_SelectCharaButton.isEnabled = true;
    }
    public void showSelectDeckCharaDialog()
    {
        showSelectCharaListDialog();
        m_SelectCharaButton.isEnabled = true;
    }
    public void showSelectRecoveryCharaDialog()
    {
        showSelectCharaListDialog();
        m_SelectCharaButton.isEnabled = true;
    }

    /// <summary>
    /// The collection variant fills the info with setupForCollection and hides the lock toggle, so
    /// the card cannot be locked from here.
    /// </summary>
    public void showCharaCollectionDialog()
    {
        // キャラ情報
        m_CharaInfo.setupForCollection(selectCardData);
        // ボタン
        m_ButtonMainCharaList.SetActive(true);
        m_ButtonSelectCharaList.SetActive(false);
        // Lockアイコン
        m_LockIcon.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing with no card chosen. When the dialog is visible, it pushes the card's lock
    /// state to the toggle, list icon and info icon, and asks the screen to show the dialog again.
    /// </summary>
    public void refresh() 
    {
        if (selectCardData == null) { return; }
        if (gameObject.activeSelf)
        {
            // Lockアイコン非表示にてアイコン再生成する為、最新のLock_Statuを反映する為、初期化して再表示.
            m_LockIcon.instantTween = false;
            m_LockIcon.value = selectCardData.isLocked;
            m_SelectCharaListObj.activateLockIcon(selectCardData.isLocked);
            m_CharaInfo.changeLockIcon(false);
            m_CharaSelectScreen.showCharaConfirmDialog();
            // アイコン Lock状態判定切り替え
            refreshIcon();
        }
        // This check runs even when the dialog is hidden: a locked card whose thumbnail is checked
        // makes the screen redraw, but only when the previous screen has one of the two names
        // below.
        if (selectCardData.isLocked && m_SelectCharaListObj.thumb.thumbObj.isSelected)
        {
            // ハイブリッド、リーダースキル設定画面時、checkされたキャラがLockされた場合、再描画.
            if (charaSelectScreen.preScreen.name == "CharaCharaHybridSD.psd" || charaSelectScreen.preScreen.name == "CharaTopSD.psd")
            {
                charaSelectScreen.showCharaConfirmDialog();
            }
        }
    }
    public void refreshIcon()
    {
        m_CharaInfo.refresh(selectCardData);
    }

    /// <summary>
    /// The toggle's current value picks the request: true sends a lock, false an unlock.
    /// </summary>
    public void setLockStatus()
    {
        if (m_LockIcon.value)
        {
            // Lock処理
            StartCoroutine(requestCardLock());
        }
        else
        {
            // UnLock処理
            StartCoroutine(requestCardUnLock());
        }
    }
    private IEnumerator requestCardLock()
    {
        var req = new CardLockAPI.Request();
        // The request always carries exactly one id, the shown card's uniqueId.
        req.cards = new string[1] { selectCardData.uniqueId };
        yield return StartCoroutine(WebAPI.instance.requestCardLock(req, null));

        // When pushDialogDispose is set, the coroutine ends here, before any local card or icon
        // state changes.
        if (WebAPI.instance.pushDialogDispose) { yield break; }

        m_LockIcon.instantTween = false;
        // The card's flag takes the toggle's value, not a value read back from the response.
        selectCardData.isLocked = m_LockIcon.value;
        m_SelectCharaListObj.activateLockIcon(selectCardData.isLocked);
        m_CharaInfo.changeLockIcon(false);
        // Only the lock path re-shows the dialog for a checked thumbnail; the unlock path below
        // has no such step.
        if (m_SelectCharaListObj.thumb.thumbObj.isSelected)
        {
            charaSelectScreen.showCharaConfirmDialog();
        }
    }
    private IEnumerator requestCardUnLock()
    {
        var req = new CardUnlockAPI.Request();
        req.cards = new string[1] { selectCardData.uniqueId };
        yield return StartCoroutine(WebAPI.instance.requestCardUnlock(req, null));

        // The same early exit as in requestCardLock, leaving local state untouched.
        if (WebAPI.instance.pushDialogDispose) { yield break; }

        m_LockIcon.instantTween = false;
        selectCardData.isLocked = m_LockIcon.value;
        m_SelectCharaListObj.activateLockIcon(selectCardData.isLocked);
        m_CharaInfo.changeLockIcon(false);
    }
    #endregion
    #region Button property
    public UIButton buttonSelectChara { get { return m_SelectCharaButton; } }
    /// <summary>
    /// Returns the main list's detail button, not a select button.
    /// </summary>
    public UIButton buttonMainSelectChara { get { return m_MainCharaViewDetailButton; } }
    /// <summary>
    /// Returns the select list's detail button; the main list's detail button comes from
    /// buttonMainSelectChara.
    /// </summary>
    public UIButton buttonViewDetail { get { return m_SelectCharaViewDetailButton; } }
    #endregion
}
