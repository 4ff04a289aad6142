/*
 * Implements the shared card-list screen that farming and other host screens reuse to pick a
 * character card. Hosts set delegates for the confirm dialog, card selection, the deselect button
 * and the disabled/highlighted UID lists, plus mode flags, and the screen forwards list events to
 * them. Awake finds the shared UI objects and attaches the list, dialog and pouch components.
 * Start waits for the server card data, then initialize wires up the sort dialog and builds the
 * list. showScreen and hideScreen switch the caption, list, pouch panel and footer message. The
 * combine-pouch mode is entered through setupPanel and left in hideScreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 育成画面から使う一覧選択画面のベース
/// </summary>
public class CommonCharaSelectScreen : ScreenBase
{
    protected CommonGUIController m_CommonRoot;
    protected CommonConfirmDialog m_CommonDialog;
    protected CharaConfirmDialog m_CharaConfirmDialog;
    protected CharaListController m_CharaList;
    protected SelectTogetherPanel m_TogetherPanel;
    protected RewardPicBookEffect m_RewardPicBookEffect;

    /// <summary> 確認ダイアログを出すときの処理を外部から注入 </summary>
    public System.Action showConfirmDialogSetting;
    /// <summary> カードを選択したときの処理を外部から注入 </summary>
    public System.Action<CardData> selectCardSetting;
    /// <summary> ぬのボタンを押したときの処理を外部から注入 </summary>
    public System.Action deselectButtonSetting;
    /// <summary> 要素が選択出来なくなっているカードのUIDリストを取得する処理を外部から注入 </summary>
    public System.Func<List<string>> disableCardUidSetting;
    /// <summary> 要素が選択中の状態になっているカードのUIDリストを取得する処理を外部から注入 </summary>
    public System.Func<List<string>> selectCardUidSetting;

    // 各シーンごとのスクロールビューの挙動
    private bool m_IsMainList;
    /// <summary>
    /// When true, showCaption picks the collection caption, showList takes the collection branch,
    /// and showDetail passes the flag on to the detail screen.
    /// </summary>
    private bool m_IsCollectionList;
    /// <summary>
    /// Only setupPanel sets this to true and only hideScreen clears it; the public property has no
    /// setter.
    /// </summary>
    private bool m_IsTogether;

    // 初期化済みフラグ
    private bool m_Initialized;

    //ぬのボタンをリストに表示するかどうか
    private bool m_IsUseDeselect;

    // ダウンロード状況
    private List<int> m_CardIdList;
    /// <summary>
    /// Incremented by each finished downloadImple; checkCompletedDownload compares it with
    /// m_DownloadCardCount.
    /// </summary>
    private int m_CompletedDownloadCount;
    /// <summary>
    /// Expected number of icon downloads, written at the end of each download coroutine's queuing
    /// loop.
    /// </summary>
    private int m_DownloadCardCount;

    // Footer
    private FooterMenu m_Footer;
    /// <summary>
    /// Nothing in this class clears this key, so a value set by one host stays until it is
    /// overwritten; showScreen only fills it in when it is empty.
    /// </summary>
    private string m_FooterMessageDefine;


    #region accessor
    /// <summary> 性格診断ダイアログを取得 </summary>
    public CharaConfirmDialog charaConfirmDialog
    {
        get { return m_CharaConfirmDialog;  }
    }

    /// <summary> 一覧統括を取得 </summary>
    public CharaListController charaList
    {
        get { return m_CharaList; }
    }

    /// <summary> 合体ポウチパネルを取得 </summary>
    public SelectTogetherPanel togetherPanel
    {
        get { return m_TogetherPanel; }
    }

    /// <summary> キャプション本体を取得 </summary>
    public SelectCharatListCaption caption
    {
        get { return captionRoot.selectCharatListCaption; }
    }

    /// <summary> 共通処理を取得 </summary>
    public CommonGUIController commonRoot
    {
        get { return m_CommonRoot;  }
    }

    /// <summary> 並べ替えダイアログを取得 </summary>
    public SelectSortDialog sortDialog
    {
        get { return commonRoot.sortDialog; }
    }

    /// <summary> キャラ詳細画面を取得 </summary>
    public CharaDetailScreen charaDetailScreen
    {
        get { return commonRoot.charaDetailScreen; }
    }

    /// <summary> 確認ダイアログを取得 </summary>
    public ConfirmDialog confirmDialog
    {
        get { return m_CommonDialog.confirmDialog; }
    }

    /// <summary> 小サイズのダイアログを取得 </summary>
    public SmallConfirmDialog smallConfirmDialog
    {
        get { return m_CommonDialog.smallConfirmDialog; }
    }

    /// <summary> メインリストフラグ </summary>
    public bool isMainList
    {
        get { return m_IsMainList; }
        set { m_IsMainList = value; }
    }

    /// <summary> 図鑑リストフラグ </summary>
    public bool isCollectionList
    {
        get { return m_IsCollectionList; }
        set { m_IsCollectionList = value; }
    }

    /// <summary> ぬのボタン使用フラグ </summary>
    public bool isUseDeselect
    {
        get { return m_IsUseDeselect; }
        set { m_IsUseDeselect = value; }
    }

    /// <summary> 合体ポウチモード </summary>
    public bool isTogether
    {
        get { return m_IsTogether; }
    }

    /// <summary>
    /// 合体ポウチ内のカードリストを取得
    /// </summary>
    public CardData[] panelCard
    {
        get { return togetherPanel.cardListArray; }
    }

    /// <summary> フッターメッセージを上書き </summary>
    public string footerMessageDefine
    {
        set { m_FooterMessageDefine = value; }
        get { return m_FooterMessageDefine; }
    }
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // m_CommonRoot is assigned only when an object named Common exists; sortDialog and
        // charaDetailScreen are reached through it.
        var commonBase = GameObject.Find("Common");
        if(commonBase)
        {
            m_CommonRoot = commonBase.GetComponent<CommonGUIController>();
        }
        m_CommonDialog = GameObject.Find("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
        // AddComponent creates these controllers at runtime on the named child objects, so each
        // Awake adds a new instance instead of finding an existing one.
        m_CharaConfirmDialog = transform.FindChild("MainCharaList/CharaConfirmDialog").gameObject.AddComponent<CharaConfirmDialog>();
        m_CharaList = transform.FindChild("MainCharaList/CharaList/ScrollView").gameObject.AddComponent<CharaListController>();

        m_CardIdList = new List<int>();

        // フッター取得
        m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

        m_RewardPicBookEffect = GameObject.Find("RewardPicBookEffect").GetComponent<RewardPicBookEffect>();

        // 合体ポウチアタッチ
        m_TogetherPanel = m_Footer.transform.Find("SelectTogetherMenu").gameObject.AddComponent<SelectTogetherPanel>();
        // The pouch panel is initialized before myScreen is assigned, so its initialize runs
        // without a back-reference to this screen.
        m_TogetherPanel.initialize();
        m_TogetherPanel.myScreen = this;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private IEnumerator Start()
    {
        //ユーザーデータが来るまで待機
        while(ServerData.instance.userCardData == null)
        {
            // Yielding 0 resumes next frame, so this polls once per frame until the server has
            // delivered the user card data.
            yield return 0;
        }

        // initialize runs only after card data exists; until it sets m_Initialized, showList
        // returns without doing anything.
        initialize();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void initialize()
    {
        // 詳細画面処理登録
        charaDetailScreen.preScreen = this;

        // 初期表示
        GlobalDefine.SortType l_SortType = (GlobalDefine.SortType)SaveManager.instance.charaListSettingsData.sortType;
        // キャラリスト処理登録
        m_CharaList.sortType = l_SortType;
        //	ソートラベル表示
        captionRoot.sortButtonObj.sortType = l_SortType;
        // The saved sort type goes to the list, the caption sort button and the sort dialog before
        // they initialize, so all three show the same order.
        sortDialog.sortType = (int)l_SortType;
        sortDialog.initialize();
        m_CharaList.initialize();
        // EventDelegate.Set replaces any earlier onClick handlers, so calling initialize again
        // does not stack sort callbacks.
        EventDelegate.Set(sortDialog.decideSortButton.onClick, () => { sortCharaList(); m_SEPlayer.playYes(); });

        // リセット
        setupCharaList();

        // The list's deselect button goes through selectDeselect, which calls the host's
        // deselectButtonSetting if one is assigned.
        EventDelegate.Set(m_CharaList.m_Deselect.onClick, delegate
        {
            selectDeselect();
            m_SEPlayer.playTap();
        });

        // 性格ダイアログ消す
        m_CharaConfirmDialog.close();

        // リスト消す
        m_CharaList.hideList();

        // Set last, so showList skips work until every step above has finished.
        m_Initialized = true;
    }

    /// <summary>
    /// 絵カードゲットエフェクト再生
    /// </summary>
    public IEnumerator playRewardPicBookEffect(HttpItemData[] rewards)
    {
        // Effects play one at a time: before each reward it waits while the previous effect is
        // still playing. The coroutine ends as soon as the last effect starts, and an empty array
        // does nothing.
        for(int i = 0; i < rewards.Length; ++i)
        {
            //再生中は終了まで待機
            while (m_RewardPicBookEffect.isPlaying)
            {
                yield return 0;
            }

            //描画枚数分再生
            m_RewardPicBookEffect.play(rewards[i].count);
        }
    }

    /// <summary>
    /// カード選択処理
    /// </summary>
    public virtual void selectCard(CardData i_CardData)
    {
        // With no host handler assigned, selecting a card has no effect.
        if(this.selectCardSetting != null) { this.selectCardSetting(i_CardData); }
    }

    /// <summary> ぬのボタン処理 </summary>
    public virtual void selectDeselect()
    {
        if (this.deselectButtonSetting != null) { this.deselectButtonSetting(); }
    }

    /// <summary>
    /// 確認ダイアログのセット
    /// </summary>
    public virtual void showCharaConfirmDialog()
    {
        // 合体ポウチモードならカードをセットして、リストをリセット
        if(m_IsTogether)
        {
            // In pouch mode the card currently held by the confirm dialog goes into the pouch.
            // refreshList then recomputes the disabled and highlighted UIDs so the list shows the
            // new pouch contents.
            togetherPanel.setCard(m_CharaConfirmDialog.selectCardData);
            refreshList();
            return;
        }

        // ダイアログ処理が指定されていなければ、メインリストの性格ダイアログを表示
        if (this.showConfirmDialogSetting == null)
        {
            // Default when no host has assigned a handler: the main list's personality dialog.
            m_CharaConfirmDialog.showMainCharaListDialog();
            return;
        }

        // 指定されている場合は、外部で登録された処理を実行
        this.showConfirmDialogSetting();
    }

    /// <summary>
    /// 個別表示キャラ画面に切り替え
    /// </summary>
    public virtual void showDetail(CardData i_CarData)
    {
        hideCaption();
        hidePanel();
        // The image download is started but not awaited, so the detail screen is filled in and
        // shown while the image may still be loading.
        StartCoroutine(downloadImage(i_CarData.cardId));
        charaDetailScreen.setData(i_CarData, isCollectionList);
        charaDetailScreen.showScreen();
    }

    /// <summary>
    /// 合体ポウチを表示
    /// </summary>
    public void showPanel()
    {
        togetherPanel.show();
    }

    /// <summary>
    /// 合体ポウチを非表示
    /// </summary>
    public void hidePanel()
    {
        togetherPanel.hide();
    }
	
    /// <summary>
    /// スクロール後フッターのアイコン更新
    /// </summary>
    public void updateFooterCharaIcon()
    {
        m_Footer.updateCharaIcon();
    }

    /// <summary>
    /// ロードしていない場合、ロードする
    /// </summary>
    private IEnumerator downloadImage(int i_CardId)
    {
        // The pool is checked first; a download starts only when the card image is not already
        // pooled.
        GameObject cardobj = (GameObject)AssetBundleManager.instance.getAssetFromPoolForCard(i_CardId, AssetBundleManager.ImageType.Card, typeof(GameObject));
        if (cardobj == null)
        {
            yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(i_CardId, AssetBundleManager.ImageType.Card, typeof(GameObject)));
        }
    }

    /// <summary>
    /// 各種ダイアログを閉じる
    /// </summary>
    public virtual void closeDialog()
    {
        // Each dialog is null-checked, so this can run even when some dialogs are not available.
        if(confirmDialog != null)
        {
            confirmDialog.HideDialog();
        }
        if (charaConfirmDialog != null)
        {
            charaConfirmDialog.close();
        }
        if (sortDialog != null)
        {
            sortDialog.hide();
        }
    }
	
    /// <summary>
    /// ソートダイアログを開く
    /// </summary>
    public virtual void showSortDialog()
    {
        sortDialog.show();
    }

    /// <summary>
    /// 右上ボタンを押したときはソートダイアログを開く
    /// </summary>
     public override void pushTopRightButton()
     {
        showSortDialog();
        m_SEPlayer.playTap();
     }

    /// <summary>
    /// 画面表示
    /// </summary>
    public override void showScreen()
    {
        showCaption();
        showList();

        // Falls back to the main list footer key when no host has set one.
        if(string.IsNullOrEmpty(footerMessageDefine))
        {
            footerMessageDefine = "MSG_FOOTER_CHARA_MAIN_LIST";
        }

        if(isTogether)
        {
            showPanel();
        }

        // The bar anchor is set after the caption, list and optional pouch panel are shown.
        charaList.barController.setAnchor();

        m_Footer.footerMessage.loadMessage(footerMessageDefine);
    }

    /// <summary>
    /// MAXカードに対して合体中のカードデータを設定する側からパネルをセットアップ
    /// </summary>
    public void setupPanel(CardData[] i_CardData, System.Action okButtonEvent, bool isLockWithDetach = true)
    {
        // Both overloads set pouch mode, the detach lock and the OK callback; they differ only in
        // passing existing cards or a capacity to setUp.
        m_IsTogether = true;
        charaDetailScreen.isLockWithDetachCard = isLockWithDetach;
        togetherPanel.pushOkButtonCallback = okButtonEvent;
        togetherPanel.setUp(i_CardData);
    }

    /// <summary>
    /// パネルの上限カード数を指定して初期化する側がパネルをセットアップ
    /// </summary>
    public void setupPanel(int i_MaxCap, System.Action okButtonEvent, bool isLockWithDetach = true)
    {
        m_IsTogether = true;
        charaDetailScreen.isLockWithDetachCard = isLockWithDetach;
        togetherPanel.pushOkButtonCallback = okButtonEvent;
        togetherPanel.setUp(i_MaxCap);
    }

    /// <summary>
    /// キャプションを表示
    /// </summary>
    public override void showCaption()
    {
        // All captions are deactivated first so that only one is visible. The collection flag is
        // checked before the main-list flag, so it wins when both are set.
        captionRoot.allDeactive();
        if (isCollectionList)
        {
            captionRoot.charaCollectionCaption.show(this);
        }
        else if (isMainList)
        {
            captionRoot.mainCharatListCaption.show(this);
        }
        else
        {
            captionRoot.selectCharatListCaption.show(this);
        }
    }

    /// <summary>
    /// 一旦非表示
    /// </summary>
    public override void hideScreen()
    {
        // The list's bottom anchor is adjusted before everything is hidden.
        charaList.setPanelAnchorBottomSize(-8);
        hidePanel();
        hideCaption();
        closeDialog();
        hideList();

        // 合体ポウチ全体を削除する
        if(isTogether)
        {
            // The pouch contents and the mode flag are cleared here, so the next showScreen runs
            // in normal mode unless setupPanel is called again.
            togetherPanel.clearSetCardData();
            togetherPanel.hide();
            m_IsTogether = false;
        }
    }

    /// <summary>
    /// リセット時はOnEnableを呼び直す
    /// </summary>
    public override void reset()
    {
        OnEnable();
    }

    /// <summary>
    /// リストの要素以外をリフレッシュ
    /// </summary>
    public void refreshList()
    {
        // Updates only the disabled and highlighted UID lists and redraws; unlike setupCharaList,
        // it does not call setupList to rebuild the entries.
        charaList.disableCardUid = activateButton();
        charaList.selectCardUid = selectIconList();
        charaList.refreshList();
    }

    /// <summary>
    /// キャラリストのセットアップ
    /// </summary>
    private void setupCharaList()
    {
        charaList.disableCardUid = activateButton();
        charaList.selectCardUid = selectIconList();
        m_CharaList.setupList();
    }

    /// <summary>
    /// キャラコレクションのセットアップ
    /// </summary>
    private void setupCharaCollectionList()
    {
        // Collection mode always uses empty lists, so no card is disabled or highlighted.
        charaList.disableCardUid = new List<string>();
        charaList.selectCardUid = new List<string>();
        m_CharaList.setupCollectionList();
    }

    /// <summary>
    /// キャラリスト並び順変更
    /// </summary>
    private void sortCharaList()
    {
        // The sort type is written to save data so initialize and showList reuse it later; the
        // filter only goes to the list and is not saved.
        int filter = sortDialog.getActiveFilterType();
        GlobalDefine.SortType l_Select = (GlobalDefine.SortType)sortDialog.getActiveSortType();
        charaList.filterType = filter;
        charaList.sortType = l_Select;
        captionRoot.sortButtonObj.changeLabel(l_Select);

        //Save処理追加
        SaveManager localSave = SaveManager.instance;
        localSave.charaListSettingsData.sortType = (int)l_Select;
        localSave.save();

        // Rebuilds the list with the new filter and sort, then closes both dialogs.
        charaList.setupList();
        charaConfirmDialog.close();
        sortDialog.hide();
    }

    /// <summary>
    /// ぬのボタンの押下をアクティブにする
    /// </summary>
    /// <returns>表示しないCardDataのUIDリスト</returns>
    private List<string> activateButton()
    {
        // メソッド未定義だったら空のリストを返す
        if (this.disableCardUidSetting == null)
        {
            // An empty list means no card is disabled.
            return new List<string>();
        }
        return this.disableCardUidSetting();
    }

    /// <summary>
    /// アイコン装着 
    /// </summary>
    /// <returns>強調表示するCardDataのUIDリスト</returns>
    private List<string> selectIconList()
    {
        if(isTogether)
        {
            // Highlighted UIDs come from the pouch only in pouch mode; otherwise nothing is
            // highlighted.
            return togetherPanel.selectIcon();
        }
        return new List<string>();
    }

    /// <summary>
    /// リスト表示処理
    /// </summary>
    private void showList()
    {
        // Skipped until initialize has run.
        if (!m_Initialized)
        {
            return;
        }

        // Collection mode starts the catalog icon downloads without waiting for them and then
        // builds the collection list.
        if (m_IsCollectionList)
        {
            charaList.useShowEmpty = true;
            StartCoroutine(downLoadCharaImageAssetBundleForCollection());
            charaList.showList();
            setupCharaCollectionList();
            return;
        }

        // 初期表示
        GlobalDefine.SortType l_SortType = (GlobalDefine.SortType)SaveManager.instance.charaListSettingsData.sortType;
        // キャラリスト処理登録
        m_CharaList.sortType = l_SortType;
        //	ソートラベル表示
        captionRoot.sortButtonObj.sortType = l_SortType;
        sortDialog.sortType = (int)l_SortType;

        // リストの設定とリロードを行っていないならそれを行って返す
        if (charaList.useShowEmpty != isMainList ||
            charaList.checkChangedCardNum() == true ||
            isUseDeselect != charaList.useDeselectButton)
        {
            // The list is rebuilt when its empty-slot setting, its card count or its deselect
            // setting differs from this screen's state. Note that isUseDeselect is copied from the
            // list, not the other way round. Example: a host sets
            // charaList.useDeselectButton=false while isUseDeselect is true, so the list is
            // rebuilt and isUseDeselect becomes false.
            charaList.useShowEmpty = isMainList;
            isUseDeselect = charaList.useDeselectButton;
            charaList.showList();
            setupCharaList();
            return;
        }

        // With nothing changed, the list is shown and only the UID state is refreshed.
        charaList.showList();
        refreshList();
    }

    /// <summary>
    /// リストを非表示
    /// </summary>
    private void hideList()
    {
        charaList.hideList();
        closeDialog();
    }

    /// <summary>
    /// ロードしていない場合、ロードする(メインリスト用なのでシーンをまたいだら消される)
    /// </summary>
    public IEnumerator downLoadCharaImageAssetBundle()
    {
        CardHolder _cardHolder = ServerData.instance.userCardData;

        m_CompletedDownloadCount = 0;
        m_DownloadCardCount = int.MaxValue;
        m_CardIdList.Clear();

        // Entries that are null, have card id 0 or repeat an earlier id are skipped. Example: ids
        // [5, 0, 5, 7] start downloads for 5 and 7, and the count becomes 2.
        for (int i = 0; i < _cardHolder.cardList.Count; ++i)
        {
            if (_cardHolder.cardList[i] == null)
            {
                continue;
            }

            if (0 == _cardHolder.cardList[i].cardId)
            {
                continue;
            }

            int cardid = _cardHolder.cardList[i].cardId;

            if(m_CardIdList.Contains(cardid))
            {
                continue;
            }

            m_CardIdList.Add(cardid);

            // Each download runs on its own coroutine and is not awaited here. The loop yields one
            // frame per queued card, so downloads start at one per frame.
            StartCoroutine(downloadImple(cardid));

            yield return 0;
        }

        // The exact expected count is written only after the loop ends; until then it stays at
        // int.MaxValue, so checkCompletedDownload reports false while cards are still being queued.
        m_DownloadCardCount = m_CardIdList.Count;
    }

    /// <summary>
    /// ロードしていない場合、ロードする(メインリスト用なのでシーンをまたいだら消される)
    /// </summary>
    public IEnumerator downLoadCharaImageAssetBundleForCollection()
    {
        List<FixedCardData.Param> _cardList = FixedData.instance.cardData.param;

        m_CompletedDownloadCount = 0;
        m_DownloadCardCount = 0;
        m_CardIdList.Clear();

        for (int i = 0; i < _cardList.Count; ++i)
        {
            if (_cardList[i] == null)
            {
                continue;
            }

            if (0 == _cardList[i].cardId)
            {
                continue;
            }

            // 公開していないカードは除外する
            if (_cardList[i].isReleased == false)
            {
                continue;
            }

            // 特防カードは除外
            if (_cardList[i].cardId / 10000 == 2)
            {
                // Integer division on the card id: 20345/10000 is 2, so that card is skipped,
                // while 12345/10000 is 1, so that card is kept.
                continue;
            }

            int cardid = _cardList[i].cardId;

            if (m_CardIdList.Contains(cardid))
            {
                continue;
            }

            m_CardIdList.Add(cardid);

            StartCoroutine(downloadImple(cardid));

            yield return 0;
        }

        m_DownloadCardCount = m_CardIdList.Count;
    }

    /// <summary>
    /// 全てのダウンロードが終了しているかチェック
    /// </summary>
    public bool checkCompletedDownload()
    {
        // Returns true once completed ≥ expected. Example: 3 expected and 2 completed gives false;
        // 3 and 3 gives true.
        return (m_DownloadCardCount > m_CompletedDownloadCount) ? false : true;
    }

    /// <summary>
    /// ダウンロード実コルーチン
    /// </summary>
    IEnumerator downloadImple(int cardId)
    {

        AssetBundleManager loader = AssetBundleManager.instance;
        // Waits for the manager's load coroutine to finish, then increments the shared completion
        // counter.
        yield return StartCoroutine(loader.downloadAndLoadAssetForCard(cardId, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
        m_CompletedDownloadCount++;
    }
}
