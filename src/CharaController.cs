/*
 * Drives the character scene. Awake attaches the screen components to their named scene objects.
 * The Start coroutine waits for the atlas, LWF and audio downloads, sets up the screens,
 * optionally builds a six-step tutorial, waits for the character list images, then shows the top
 * screen and fades in. Tutorial steps chain through callbacks: each step's waitCallBack enables
 * one control and hooks a handler, and that handler unhooks itself, stops the current movie and
 * starts the next one. showCharaTop saves an edited deck before switching screens, and
 * showCharaTopImpl does the switching in both cases.
 */
using UnityEngine;
using System.Collections;

public class CharaController : MonoBehaviour {
    private CharaTopScreen m_TopScreen;
    private CharaEditDeckScreen m_EditDeckScreen;
    private CharaHybridScreen m_HybridScreen;
    private CharaHybridFinishScreen m_HybridFinishScreen;
    private CommonCharaSelectScreen m_CharaSelectScreen;
    private CharaLWFController m_LWFController;
    /// <summary>
    /// Six step movies, indexed by step and read from the Tutorial children named 0 to 5.
    /// </summary>
    private LWFTutorial[] m_Tutorial;
    /// <summary>
    /// Arrow overlays: index 0 points at the party button and later the character icon, index 1 at
    /// the footer battle button.
    /// </summary>
    private LWFTutorial[] m_Parts;
    private FooterMenu m_Footer;
    private UIButton m_EditDeck;
    private UIButton m_Leader;
    private UIButton m_Follower;
    private EditIconSwipe m_IconSwipe;
    private UIButton m_Empty;
    private UIButton m_CharaIcon;
    private UIButton m_Select;

    public CharaHybridScreen charaHybridScreen
    {
        get { return m_HybridScreen; }
    }

    public CharaHybridFinishScreen charaHybridFinishScreen
    {
        get { return m_HybridFinishScreen; }
    }

    // Hybridでアクセスするためのプロパティ
    public int selectDeckNumber
    {
        // Forwards to the edit deck screen, so it is valid only after Awake has assigned
        // m_EditDeckScreen.
        get { return m_EditDeckScreen.selectDeckNumber; }
    }

    void Awake()
    {
        // Most screen components are added here rather than found, so components that fetch them
        // with GetComponent, such as BaseCharaItem and EditCardItem, depend on this Awake having
        // run first.
        m_EditDeckScreen = GameObject.Find("CharaEditDeckSD.psd").AddComponent<CharaEditDeckScreen>();
        GameObject charaHybridScreenObj = GameObject.Find("CharaCharaHybridSD.psd");
        charaHybridScreenObj.AddComponent<HybridData>();
        m_HybridScreen = charaHybridScreenObj.AddComponent<CharaHybridScreen>();
        m_HybridFinishScreen = GameObject.Find("CharaCharaHybridFinishedSD.psd").AddComponent<CharaHybridFinishScreen>();
        m_CharaSelectScreen = GameObject.Find("CommonCharaListSD.psd").GetComponent<CommonCharaSelectScreen>();
        m_TopScreen = GameObject.Find("CharaTopSD.psd").AddComponent<CharaTopScreen>();
        m_LWFController = GameObject.Find("LWF").GetComponent<CharaLWFController>();
    }

    IEnumerator Start () {
        Fade fade = calvonor.SingletonMono<Fade>.instance;

        // ES2アトラスの設定
        AtlasResolutionManager atlasManager = AtlasResolutionManager.findComponent();
        // The download coroutines run on this component and are polled once per frame until they
        // report completion.
        StartCoroutine(atlasManager.loadDLCAtlas());
        while (!atlasManager.checkDowloadCompleted()) {
            yield return 0;
        }

        // LWFの設定
        LWFDLCLoader lwfDLC = LWFDLCLoader.findComponent();
        StartCoroutine(lwfDLC.loadDLCLWF());
        while (!lwfDLC.checkDowloadCompleted()) {
            yield return 0;
        }

        AudioPlayer audioPlayer = AudioPlayer.findComponent();
        // Audio setup is awaited directly, and the same player is used for the BGM fade at the end
        // of Start.
        yield return StartCoroutine(
            audioPlayer.setup(0, GlobalDefine.Scene.CHARA)
        );

        m_LWFController.setUp();
        m_TopScreen.setup();
        m_EditDeckScreen.setUp();
        m_HybridScreen.setUp();

        //チュートリアル用オブジェクト初期化
        GameObject tutorialRoot = GameObject.Find("Tutorial");
        // The tutorial is built only when the 32 bit of tutorialProgress is clear; otherwise the
        // Tutorial object is destroyed.
        if ((calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & 32) == 0) {

            //ロード
            calvonor.SingletonMono<SaveManager>.instance.charaListSettingsData.sortType = 5;
            m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
            m_EditDeck = m_TopScreen.transform.Find("CharaTop/CharaMenuList/ScrollView/Items/Item/EditDeck").GetComponent<UIButton>();
            m_Leader = m_EditDeckScreen.m_DeckListController.m_DeckItemArray[0].m_EditCardArray[0].transform.Find("CharaIcon/Thumb/CharaThumbImage/CharaThumb").GetComponent<UIButton>();
            m_Follower = m_EditDeckScreen.m_DeckListController.m_DeckItemArray[0].m_EditCardArray[1].transform.Find("CharaIcon/Thumb/CharaThumbImage/CharaThumb").GetComponent<UIButton>();
            // This lookup relies on the EditIconSwipe that EditCardItem.initialize adds to the
            // CharaThumb object, and it runs after m_EditDeckScreen.setUp above.
            m_IconSwipe = m_EditDeckScreen.m_DeckListController.m_DeckItemArray[0].m_EditCardArray[1].transform.Find("CharaIcon/Thumb/CharaThumbImage/CharaThumb").GetComponent<EditIconSwipe>();
            m_Empty = m_EditDeckScreen.m_DeckListController.m_DeckItemArray[0].m_EditCardArray[1].transform.Find("CharaIcon/Thumb/CharaThumbImage/Empty").GetComponent<UIButton>();
            m_CharaIcon = m_CharaSelectScreen.charaList.transform.Find("Block_02/01/CharaThumbImage/Thumb/CharaThumbImage/CharaThumb").GetComponent<UIButton>();
            m_Select = m_CharaSelectScreen.charaConfirmDialog.m_SelectCharaButton;

            m_Footer.setTutorialSprite(GlobalDefine.Scene.CHARA);
            // Every footer button is disabled; only step 5 turns the battle button back on.
            m_Footer.setColliderEnabled(false);
            // Both screens switch off their own inputs here, and each step's waitCallBack then
            // enables only the control that step expects.
            m_TopScreen.startTutorial();
            m_EditDeckScreen.startTutorial();

            //チュートリアル本体のロード
            m_Tutorial = new LWFTutorial[6];
            // Steps are found by child name, so the Tutorial object needs children 0 through 5
            // plus Parts_0 and Parts_1.
            for (int i = 0; i < m_Tutorial.Length; i++) {
                m_Tutorial[i] = tutorialRoot.transform.FindChild(i.ToString()).GetComponent<LWFTutorial>();
            }

            m_Parts = new LWFTutorial[2];
            for (int i = 0; i < m_Parts.Length; i++) {
                m_Parts[i] = tutorialRoot.transform.FindChild("Parts_" + i).GetComponent<LWFTutorial>();
            }

            //パーティボタン
            m_Tutorial[0].setLWF("03010");
            m_Parts[0].setLWF("Arrow01", "Arrow");
            // The arrow is placed by converting the target's world position into this object's
            // local space before the arrow movie is moved there.
            m_Tutorial[0].attentionCallBack01 = () => {
                Vector3 pos = this.transform.InverseTransformPoint(m_EditDeck.transform.position);
                m_Parts[0].repositionMoveToLwf(pos.x, pos.y);
                m_Parts[0].startMovie();
            };
            // The party button becomes tappable only when the movie reaches its wait point; the
            // tap then advances to step 1 through waitTouchDeck.
            m_Tutorial[0].waitCallBack = () => {
                m_EditDeck.setColliderEnaibled(true);
                EventDelegate.Add(m_EditDeck.onClick, waitTouchDeck);
            };

            //デッキの空白写真
            m_Tutorial[1].setLWF("03020");
            m_Tutorial[1].waitCallBack = () => {
                m_Empty.setColliderEnaibled(true);
                EventDelegate.Add(m_Empty.onClick, waitTouchEmpty);
            };

            //リーダー枠
            m_Tutorial[2].setLWF("03030");
            // Step 2 reuses the first arrow, this time pointing at the character icon in the
            // select list.
            m_Tutorial[2].attentionCallBack01 = () => {
                Vector3 pos = this.transform.InverseTransformPoint(m_CharaIcon.transform.position);
                m_Parts[0].repositionMoveToLwf(pos.x, pos.y);
                m_Parts[0].startMovie();
            };
            m_Tutorial[2].waitCallBack = () => {
                m_CharaIcon.setColliderEnaibled(true);
                EventDelegate.Add(m_CharaIcon.onClick, waitTouchCharaIcon);
            };

            //キャラ選択ウィンドウ
            m_Tutorial[3].setLWF("03040");
            // waitTouchCharaIcon disabled m_Select just before this step started, so the select
            // button works only once step 3 is waiting.
            m_Tutorial[3].waitCallBack = () => {
                m_Select.enabled = true;
                EventDelegate.Add(m_Select.onClick, waitTouchCharaSelect);
            };

            //フォロー枠
            m_Tutorial[4].setLWF("03050");
            // Step 4 advances when the swipe animation ends rather than on a click.
            m_Tutorial[4].waitCallBack = () => {
                m_IconSwipe.enabled = true;
                m_IconSwipe.endAnimCallBack = waitCharaSwipe;
            };

            //バトルボタン
            m_Tutorial[5].setLWF("03060");
            m_Parts[1].setLWF("Arrow02", "Arrow");
            m_Tutorial[5].attentionCallBack01 = () => {
                Vector3 pos = this.transform.InverseTransformPoint(m_Footer.battleButton.transform.position);
                m_Parts[1].repositionMoveToLwf(pos.x, pos.y);
                m_Parts[1].startMovie();
            };
            // The last step hooks no handler that advances further; it re-enables only the second
            // footer button and sends the party tutorial event.
            m_Tutorial[5].waitCallBack = () => {
                m_Footer.setColliderEnabled(false // ホーム
                                            , true // クエスト
                                            , false // キャラ
                                            , false // ガチャ
                                            , false // ショップ
                                            , false // 農場
                                            );
                PartytrackUtil.sendEvent(PartytrackUtil.eEvent.TUTORIAL_PARTY);
            };

            // Only step 0 starts here; every later step is started by the handler of the step
            // before it.
            m_Tutorial[0].startMovie();

        } else {
            Destroy(tutorialRoot);
        }

        //選択画面のキャラをダウンロード
        yield return StartCoroutine(m_CharaSelectScreen.downLoadCharaImageAssetBundle());
        while (!m_CharaSelectScreen.checkCompletedDownload()) {
            yield return 0;
        }

        // Every sub-screen is hidden and the top one shown before screen events start and the
        // fade-in begins.
        m_EditDeckScreen.hideScreen();
        m_HybridScreen.hideScreen();
        m_HybridFinishScreen.hideScreen();
        m_TopScreen.showScreen();
        calvonor.SingletonMono<ScreenManager>.instance.startEvents(this.gameObject);

        audioPlayer.playBGMWithFade(true, 0.5f);

        yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);
        fade.startFadeIn(Color.black, null);
        calvonor.SingletonMono<LoadingIcon>.instance.hide();
        calvonor.SingletonMono<Tips>.instance.hide();
    }

    /// <summary> トップに戻る </summary>
    private void showCharaTop() {
        //すでにTopであるなら処理を行わない
        if (m_TopScreen.gameObject.activeSelf) {
            return;
        }

        //編集中のデッキを保存する
        if (m_EditDeckScreen.isEdited) {
            DeckEditAPI.Request req = new DeckEditAPI.Request();
            ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
            req.last_used_deck_id = selectDeckNumber;
            req.decks = serverData.userDeckData.getDbDeckData();
            StartCoroutine(
                calvonor.SingletonMono<WebAPI>.instance.requestDeckEdit(
                req,
                showCharaTopImpl
                )
            );
        } else {
            // Without edits the same screen switch runs at once; showCharaTopImpl never reads its
            // response, so null is fine.
            showCharaTopImpl(null);
        }
    }

    private void showCharaTopImpl(DeckEditAPI.Response res) {
        m_EditDeckScreen.hideScreen();
        m_HybridScreen.hideScreen();
        m_HybridFinishScreen.hideScreen();
        m_CharaSelectScreen.charaDetailScreen.hideScreen();
        m_CharaSelectScreen.hideScreen();
        m_TopScreen.showScreen(); 
    }

    //チュートリアル用関数

    public void waitTouchDeck() {
        // Each handler removes itself first, so a second tap cannot replay the transition.
        EventDelegate.Remove(m_EditDeck.onClick, waitTouchDeck);
        m_Tutorial[0].stopMovie();
        m_Parts[0].stopMovie();
        m_Tutorial[1].startMovie();
    }

    public void waitTouchEmpty() {
        EventDelegate.Remove(m_Empty.onClick, waitTouchEmpty);
        m_Tutorial[1].stopMovie();
        m_Tutorial[2].startMovie();
    }

    public void waitTouchCharaIcon() {
        EventDelegate.Remove(m_CharaIcon.onClick, waitTouchCharaIcon);
        m_Tutorial[2].stopMovie();
        m_Parts[0].stopMovie();
        // The select button stays off until step 3's waitCallBack turns it back on.
        m_Select.enabled = false;
        m_Tutorial[3].startMovie();
    }

    public void waitTouchCharaSelect() {
        EventDelegate.Remove(m_Select.onClick, waitTouchCharaSelect);
        m_Tutorial[3].stopMovie();
        // Leader and follower thumbs get their colliders back with their click listeners cleared,
        // so in step 4 they take the swipe without running their usual click actions.
        m_Leader.setColliderEnaibled(true);
        m_Leader.onClick.Clear();
        m_Follower.setColliderEnaibled(true);
        m_Follower.onClick.Clear();
        m_Tutorial[4].startMovie();
    }

    public void waitCharaSwipe() {
        // Clearing the callback first keeps later swipe animations from entering this step again.
        m_IconSwipe.endAnimCallBack = null;
        m_Tutorial[4].stopMovie();
        // Leader, follower and swipe components are switched off so the deck cannot be changed
        // during the battle button step.
        m_Leader.enabled = false;
        m_Follower.enabled = false;
        m_IconSwipe.enabled = false;
        m_Tutorial[5].startMovie();
        
    }

    //サーバーに通信しないでデッキ編集に戻る
    private void showPartyEdit() {
        // Unlike showCharaTop, this goes straight to deck editing without sending the deck to the
        // server.
        m_TopScreen.moveToDeckEdit();
    }

}
