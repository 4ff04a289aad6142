/*
 * Shows one character's detail view, its full-body view and an optional 3D pose. The screen is
 * reached either from party character selection or from the character collection. setData must run
 * before showScreen: it stores the collection flag, which then picks the detail data call, the
 * caption and where moveToBack returns. hideScreen unloads the detail and pose data and refreshes
 * the selection screen's confirm dialog. If the favourite lock was toggled, it also passes the
 * shown card to the together panel.
 */
using UnityEngine;

/// <summary>
/// キャラ詳細画面
/// </summary>
/// <remarks>
/// 編成キャラ選択 → キャラ詳細
/// 　　　ここではキャラ図鑑から表示するかどうかのフラグを保持します
/// </remarks>
public class CharaDetailScreen : ScreenBase
{
    private CommonGUIController			m_CommonRoot;			// 親階層のルートUI
    private CharaListDetail				m_CharaListDetail;		// キャラ詳細の表示
    private CharaLargeViewDialog		m_LargeView;			// キャラ全身の表示
    private FooterMenu					m_Footer;				// フッターメニュー

    /// <summary>
    /// Set from outside through isLockWithDetachCard; hideScreen reads it to decide whether the
    /// together panel needs its card updated.
    /// </summary>
    private bool m_IsLockWithDetachCard = false;            // カードのお気に入りを操作したかどうか
    private CharaPoseViewer m_CharaPoseViewer;              // キャラポーズ3D
    /// <summary>
    /// Set on each setData call and read by showCaption and moveToBack to choose the collection
    /// path or the party-selection path.
    /// </summary>
    private bool m_IsCollection = false;                    // キャラ図鑑からの表示かどうか.

    #region ACCESSOR

    public CharaListDetail charaListDetail
    {
        get { return m_CharaListDetail; }
    }

    public CharaLargeViewDialog charaLargeView
    {
        get { return m_LargeView; }
    }

    public CommonGUIController commonRoot
    {
        get { return m_CommonRoot; }
    }

    public CommonCharaSelectScreen charaSelectScreen
    {
        get { return commonRoot.charaSelectScreen; }
    }

    /// <summary>
    /// 共通背景
    /// </summary>
    public CommonBg commonBg
    {
        get { return m_CommonRoot.commonBg; }
    }

    /// <summary>
    /// 「いっしょに冒険することができます」
    /// </summary>
    private SelectTogetherPanel togetherPanel
    {
        get
        {
            return charaSelectScreen.togetherPanel;
        }
    }

    /// <summary>
    /// お気に入りを操作したかどうか
    /// </summary>
    public bool isLockWithDetachCard
    {
        get { return m_IsLockWithDetachCard; }
        set { m_IsLockWithDetachCard = value; }
    }

    /// <summary>
    /// キャラポーズ3D
    /// </summary>
    public CharaPoseViewer charaPoseViewer
    {
        get { return m_CharaPoseViewer; }
    }

    #endregion ACCESSOR

    #region Unity Method

    protected override void Awake() {
        base.Awake();
        // The screen must sit directly under the object holding CommonGUIController, because every
        // sibling accessor below reaches other screens through it.
        m_CommonRoot = transform.parent.GetComponent<CommonGUIController>();
        m_CharaListDetail = transform.FindChild("CharaListDetail").gameObject.AddComponent< CharaListDetail>();
        m_LargeView = transform.FindChild("LargeViewDialog").gameObject.AddComponent<CharaLargeViewDialog > ();
        m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

        // The pose viewer is optional: when no object of this name exists, m_CharaPoseViewer stays
        // null and every pose load and unload is skipped.
        GameObject objPoseViewer = GameObject.Find("CommonCharaAllViewSD.psd");
        if (objPoseViewer) {
            m_CharaPoseViewer = objPoseViewer.GetComponent<CharaPoseViewer>();
        }

        m_IsCollection = false;
    }   // Awake

    private void Start()
    {
        charaListDetail.initialize();
        charaLargeView.initialize();
        // Starts with the large view closed and the detail hidden, so nothing is visible until
        // showScreen runs.
        charaLargeView.closeLargeView();
        charaListDetail.hide();
    }   // Start

    #endregion Unity Method

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="i_CardData">キャラデータ</param>
    /// <param name="i_IsCollection">キャラ図鑑からの表示かどうか</param>
    public void setData(CardData i_CardData, bool i_IsCollection)
    {
        m_IsCollection = i_IsCollection;

        if (m_IsCollection) {
            charaListDetail.setDataForCollection(i_CardData);
        } else {
            charaListDetail.setData(i_CardData);
        }

        // キャラポーズ3Dデータ読み込み.
        if (charaPoseViewer != null) {
            // The pose load runs as a coroutine, so it can still be in progress when setData
            // returns and showScreen is called.
            StartCoroutine(charaPoseViewer.load(i_CardData.cardId));
        }
    }	// setData

    /// <summary>
    /// 画面の表示
    /// </summary>
    public override void showScreen()
    {
        showCaption();
        charaListDetail.show();
        m_Footer.footerMessage.loadMessage("MSG_FOOTER_CHARA_DETAIL");
    }	// showScreen

    /// <summary>
    /// 画面の非表示
    /// </summary>
    public override void hideScreen()
    {
        hideCaption();
        charaLargeView.closeLargeView();
        charaListDetail.hide();
        charaListDetail.unload();
        if (charaPoseViewer != null) {
            charaPoseViewer.unload();
        }

        // Refreshed on every hide, so the selection screen's confirm dialog reflects changes made
        // while the detail was open.
        charaSelectScreen.charaConfirmDialog.refresh();


        // Only a card that the together panel already holds and that is now locked is written back
        // into it; cards it does not hold, or unlocked cards, are left as they were.
        if (isLockWithDetachCard)
        {
            // 表示中のカードに合わせて表示を更新
            if (togetherPanel.checkIsExist(charaListDetail.selectCardData) && charaListDetail.selectCardData.isLocked)
            {
                // 「いっしょに冒険することができます」にカードを設定
                togetherPanel.setCard(charaListDetail.selectCardData);
            }
        }
    }	// hideScreen

    /// <summary>
    /// 画面のモードに合わせた戻る
    /// </summary>
    public override void moveToBack()
    {
        if (m_IsCollection) {
            moveToBackForCollection();
        } else {
            hideScreen();
            charaSelectScreen.showScreen();
        }
    }   // moveToBack

    /// <summary>
    /// In collection mode only the selection screen's caption and character list are shown again,
    /// instead of its whole showScreen.
    /// </summary>
    public void moveToBackForCollection()
    {
        hideScreen();
        charaSelectScreen.showCaption();
        charaSelectScreen.charaList.showList();
    }   // moveToBackForCollection

    /// <summary>
    /// キャプションの表示
    /// </summary>
    public override void showCaption()
    {
        if (m_IsCollection) {
            captionRoot.charaCollectionCaption.showForCollectionDetail(this, null);
        } else {
            captionRoot.charaDetailCaption.show(this);
        }
    }
}
