/*
 * Drives the character fusion screen, where the player picks a base card and material cards, sees
 * the resource cost, confirms, and sends the fusion request. Awake builds the helper components at
 * runtime and wires the buttons. setUp then loads icons and registers slot events. showScreen
 * refreshes labels and decides whether the start button is covered. The confirm dialog's Yes
 * button runs hybridize, which posts to the server, fades to black and calls
 * moveToHybridFinishScreen. That method hands off to the result screen, clears the materials and
 * rebuilds this screen for the next visit. Base card, materials and costs are all read from the
 * shared HybridData on the same object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// 合成対象キャラを表示、合成するキャラを選択する画面クラス.
/// </summary>
/// 
/// <remarks>
/// 合成画面はいろんなアプリで使われる事が多く、理解しづらい仕様が増えているが
/// 仕方ないか。。。
/// </remarks>
public class CharaHybridScreen : ScreenBase
{
    //================================================================================
    // 変数
    //================================================================================
    public LoadDialogViewer m_LoadDialog = null;               // ロードダイアログ
    public CommonConfirmDialog m_CommonDialog = null;           // 共通確認ダイアログ
    public CharaHybridFinishScreen m_CharaHybridFinishScreen;   // 合成結果画面
    /// <summary>
    /// Holds the base card, the material selection and the water and manure costs that every method
    /// here reads and updates.
    /// </summary>
    private HybridData m_HybridData;                            // 合成ジャンルの共有データ
    private HybridRequiredMaterials m_RequiredMaterials;        // 合成の消費素材の管理
    private MaterialCharaData m_MaterialCharaData;              // 素材に使用するカードの管理
    private BaseCharaItem m_BaseCharaItem;                      // 土台キャラのデータ
    private HybridCharaList m_CharaList;                        // 合成に使用するカードリスト
    /// <summary>
    /// Overlay object placed over the start button. It is active whenever checkCardSet fails and is
    /// inactive when fusion is possible.
    /// </summary>
    private GameObject m_HybridStartUnselectable;               // 合成開始ボタンが効かない前の状態

    // 固定素材
    private FooterMenu m_Footer;                                    // フッターメニュー
    private HeaderUserStatusSetter m_Header;                        // プレイヤーステータス
    private HybridBaseCharaStatus m_BaseStatusWindow;               // あっぷしたステータス
    private LWFTutorial m_Tutorial;                                 // チュートリアル用 LWF

    //================================================================================
    // プロパティ
    //================================================================================
    public MaterialCharaData materialCharaData { get { return m_MaterialCharaData; } }
    public BaseCharaItem baseCharaItem { get { return m_BaseCharaItem; } }
    public HybridCharaList charaList { get { return m_CharaList; } }

    //================================================================================
    // モノビヘイビア関数
    //================================================================================
    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        // The component lookups below must all finish in Awake, because setUp and showScreen use
        // every one of these fields without null checks.
        base.Awake();

        m_LoadDialog = GameObject.Find("CommonConnectingDialogSD.psd").GetComponent<LoadDialogViewer>();
        m_CommonDialog = GameObject.Find("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();

        m_HybridData = this.transform.GetComponent<HybridData>();

        // The status window and the base card item are added as two components on the same
        // BaseChara object.
        m_BaseStatusWindow = this.transform.Find("CharaHybrid/BaseChara").gameObject.AddComponent<HybridBaseCharaStatus>();
        m_BaseCharaItem = m_BaseStatusWindow.gameObject.AddComponent<BaseCharaItem>();
        m_MaterialCharaData = this.transform.Find("CharaHybrid/MaterialChara").gameObject.AddComponent<MaterialCharaData>();
        m_RequiredMaterials = this.transform.Find("CharaHybrid/RequiredMaterials").gameObject.AddComponent<HybridRequiredMaterials>();

        UIButton allReleaseButton = this.transform.Find("CharaHybrid/AllRelease2").GetComponent<UIButton>();
        UIButton hybridButton = this.transform.Find("CharaHybrid/HybridStart").GetComponent<UIButton>();
        m_CharaList = this.gameObject.AddComponent<HybridCharaList>();

        // ボタンイベントの設定
        EventDelegate.Set(allReleaseButton.onClick, delegate()
        {
            releaseAllMaterialCard();
            m_SEPlayer.playTap();
        });


        // ボタンイベントの設定
        EventDelegate.Set(hybridButton.onClick, delegate()
        {
            showHybridConfirmDialog();
            m_SEPlayer.playTap();
        });

        // This must run here in Awake, because it assigns m_HybridStartUnselectable, which
        // showScreen and releaseAllMaterialCard switch on and off.
        this.atachHybridButtonCollider(hybridButton);

        //////////////////////////////////////////////
        // 固定素材
        m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
        m_Header = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
        m_Tutorial = GameObject.Find("Tutorial_Hybrid").GetComponent<LWFTutorial>();
        //////////////////////////////////////////////
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    private void Start()
    {
        // The result screen is taken from the parent CharaController instead of a scene search, so
        // this object must be a child of that controller.
        CharaController parentController = this.transform.parent.gameObject.GetComponent<CharaController>();
        m_CharaHybridFinishScreen = parentController.charaHybridFinishScreen;

        this.showCaption();
    }

    //================================================================================
    // パブリック関数
    //================================================================================
    /// <summary>
    /// 画面を使用する前準備
    /// </summary>
    /// <returns>なし</returns>
    public void setUp()
    {
        // 土台キャラのデータ
        m_BaseCharaItem.loadIcon();

        // 素材キャラのデータ
        m_MaterialCharaData.loadIcon();
        // setData runs after loadIcon, which fills the material slots from HybridData; the same
        // order is used in initialize and releaseAllMaterialCard.
        m_MaterialCharaData.setData();


        // アイコン押下時のイベントを設定
        setIconButtonEvent();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 画面を表示する
    /// </summary>
    /// <returns>なし</returns>
    public override void showScreen()
    {
        base.showScreen();

        // SetCard状態ならボタンを押せるように
        m_HybridStartUnselectable.SetActive(!this.checkCardSet());


        // ビューワに反映
        m_RequiredMaterials.setLabel();
        m_BaseCharaItem.setLabel();

        // フッターメッセージを更新
        m_Footer.footerMessage.loadMessage("MSG_FOOTER_CHARA_HYBRID");
        m_Footer.updateCharaIcon();

        //////////////////////////////
        // tut hybrid
        if ((calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & 256) == 0)
        {
            m_Footer.setTutorialSprite(GlobalDefine.Scene.CHARA);
            // Footer colliders stay disabled until requestTutorialHybrid re-enables them after the
            // server call succeeds.
            m_Footer.setColliderEnabled(false);

            calvonor.SingletonMono<Fade>.instance.show(0f, true);

            m_Tutorial.setLWF("Hybrid01", "Hybrid");
            // The progress request and the tracking event are sent only when the tutorial movie
            // finishes, not when it starts.
            m_Tutorial.finishCallBack = delegate()
            {
                this.StartCoroutine(this.requestTutorialHybrid());
                PartytrackUtil.sendEvent(PartytrackUtil.eEvent.TUTORIAL_HYBRID);
            };
            m_Tutorial.startMovie();
        }
        //////////////////////////////
    }

    private IEnumerator requestTutorialHybrid()
    {
        TutorialProgressHybridAPI.Request req = new TutorialProgressHybridAPI.Request();
        yield return this.StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestTutorialProgressHybrid(req, null));
        // If the request ended in a dialog disposal, the coroutine returns before any tutorial
        // cleanup, so the movie, fade and footer lock stay as they are.
        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
        {
            yield break;
        }

        m_Tutorial.stopMovie();
        m_Footer.clearTutorialSprite(GlobalDefine.Scene.CHARA);
        m_Footer.setColliderEnabled(true);
        calvonor.SingletonMono<Fade>.instance.hide();

        // The tutorial object is destroyed, so m_Tutorial cannot be used after this point.
        Destroy(m_Tutorial.gameObject);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 画面の非表示
    /// </summary>
    /// <returns>なし</returns>
    public override void hideScreen()
    {
        base.hideScreen();

        // Stops any effect still playing in the base status window so it does not show over other
        // screens.
        m_BaseStatusWindow.hideEffect();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 説明文を表示
    /// </summary>
    public override void showCaption()
    {
        this.captionRoot.charaHybridCaption.show(this, null);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    public void initialize()
    {
        // Resets the card selection in HybridData before the icons are redrawn;
        // CharaTopScreen.moveToHybrid calls this before the screen is shown.
        m_HybridData.initializeSetCard();
        m_BaseCharaItem.showIcon();

        m_MaterialCharaData.setData();
        m_MaterialCharaData.showIcon();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 全消去
    /// </summary>
    public void releaseAllMaterialCard()
    {
        // With every material removed, fusion cannot start, so the overlay is forced on without
        // calling checkCardSet. The cost and base labels are then recomputed.
        m_HybridData.initializeMaterial();
        m_MaterialCharaData.setData();
        m_MaterialCharaData.showIcon();

        this.showHybridStartUnselectable(true);
        m_RequiredMaterials.setLabel();

        m_BaseCharaItem.setLabel();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 合成確認ダイアログ表示.
    /// </summary>
    private void showHybridConfirmDialog()
    {
        // The camera depth is raised before the dialog text is built and shown, and both Yes and
        // No lower it again with restoreDepth.
        this.fowardDepth();
        m_CommonDialog.confirmDialog.labelText.text = this.convertHybridConfirm();

        UIButton yesButton = m_CommonDialog.confirmDialog.buttonYes;
        UIButton noButton = m_CommonDialog.confirmDialog.buttonNo;

        // YESボタンが押された際の挙動を設定
        EventDelegate.Set(yesButton.onClick, delegate()
        {
            StartCoroutine(this.hybridize());
            m_SEPlayer.playYes();
            this.restoreDepth();
        });

        // Noボタンが押された際の挙動を設定
        EventDelegate.Set(noButton.onClick, delegate()
        {
            m_CommonDialog.confirmDialog.HideDialog();
            m_SEPlayer.playCancel();
            this.restoreDepth();
        });

        // ダイアログ表示
        m_CommonDialog.confirmDialog.ShowDialogYesNo();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// ダイアログともども前面に
    /// </summary>
    private void fowardDepth()
    {
        m_CommonDialog.confirmDialog.setCameraDepth(29);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// ダイアログともども元に戻す
    /// </summary>
    private void restoreDepth()
    {
        m_CommonDialog.confirmDialog.setCameraDepth(90);
    }


    //--------------------------------------------------------------------------------

    /// <summary>
    /// 確認ダイアログの文言を作成.
    /// </summary>
    private string convertHybridConfirm()
    {
        FixedTextData textData = calvonor.SingletonMono<FixedData>.instance.textData;
        string confirmWord = (textData.findFromDefineName("MSG_HYBRID_USE_MATERIAL_NUM")).message;
        string addExpWord = (textData.findFromDefineName("MSG_HYBRID_ADD_EXP_NUM")).message;

        // The [%1] and [%2] placeholders take the water and manure costs; for example, costs of
        // 100 and 50 fill in 100 and 50.
        confirmWord = confirmWord.Replace("[%1]", m_HybridData.costWater.ToString());
        confirmWord = confirmWord.Replace("[%2]", m_HybridData.costManure.ToString());

        // Expが上がるなら。
        if (m_BaseStatusWindow.afterCard.exp != m_HybridData.baseCard.exp)
        {
            confirmWord += "\n" + addExpWord.Replace("[%3]", (m_BaseStatusWindow.afterCard.exp - m_HybridData.baseCard.exp).ToString());
        }
        else
        {
            // ゼロ表示(限界突破に使わないので0は付けなければならない)
            confirmWord += "\n" + textData.findFromDefineName("MSG_HYBRID_ADD_EXP_ZERO").message;
        }
        string confirmAppend = "\n" + textData.findFromDefineName("MSG_HYBRID_CONFIRM").message;
        // The final text is the cost line, then the exp line, then the confirm question, each
        // separated by a newline.
        return (confirmWord + confirmAppend);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 合成処理です.
    /// </summary>
    /// <returns>なし</returns>
    public IEnumerator hybridize()
    {
        // The old status is stored before the request so the result screen can compare values from
        // before and after fusion.
        m_HybridData.memoryOldStatus();
        m_CommonDialog.confirmDialog.HideDialog();
    
        CardHybridAPI.Request req = m_HybridData.getRequestData();
        yield return this.StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestCardHybrid(req, null));
        // When the server response ended in a dialog disposal, nothing else runs: there is no fade
        // and no screen change.
        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
        {
            yield break;
        }
        // The base card is looked up again by uniqueId in the refreshed server card data, so
        // HybridData holds the card's values after fusion.
        m_HybridData.baseCard = calvonor.SingletonMono<ServerData>.instance.userCardData.find(m_HybridData.baseCard.uniqueId);

        var fade = calvonor.SingletonMono<Fade>.instance;

        fade.depth = 31;
        fade.m_FadeSec = GlobalDefine.SCREEN_FADE_DURATION;

        m_CharaHybridFinishScreen.preScreen = this;

        AudioPlayer audioPlayer = AudioPlayer.findComponent();
        audioPlayer.stopCurrentBGMWithFade(0.5f);

        // The screen change waits for the fade-out; moveToHybridFinishScreen runs as the callback
        // when the screen is black.
        fade.startFadeOut(Color.black, this.moveToHybridFinishScreen);
    }

    /// <summary>
    /// 合成結果画面に遷移します.
    /// </summary>
    public void moveToHybridFinishScreen()
    {
        // Materials are cleared and the header's water and manure are refreshed before the result
        // screen plays. This screen is then hidden and set up again for the next visit.
        this.releaseAllMaterialCard();
        this.updateHeader();

        m_CharaHybridFinishScreen.preScreen = this;
        m_CharaHybridFinishScreen.playHybrid();

        this.hideScreen();
        this.setUp();
    }

    /// <summary>
    /// カードアセットバンドルをロードします。
    /// </summary>
    /// <returns>なし</returns>
    private IEnumerator loadCardAssetBundle()
    {
        // Only the base card is queued. Null entries are skipped, and cardIdList keeps the same
        // card id from being downloaded twice.
        List<int> cardIdList = new List<int>();
        List<CardData> charaList = new List<CardData>();
        charaList.Add(m_HybridData.baseCard);
        
        foreach (CardData chara in charaList)
        {
            if (chara == null)
            {
                continue;
            }

            int cardId = chara.cardId;

            // 重複チェック
            if (cardIdList.Contains(cardId))
            {
                continue;
            }

            // 2Dイメージをロード
            // ※3Dはロードしない
            yield return StartCoroutine(
                calvonor.SingletonMono<AssetBundleManager>.instance.downloadAssetBundleForCard(cardId, AssetBundleManager.ImageType.Card, typeof(Texture2D)));

            cardIdList.Add(cardId);
        }
    }

    //================================================================================
    // プライベート関数
    //================================================================================

    /// <summary>
    /// 合成可能かチェック
    /// </summary>
    /// <returns>合成可能ならtrue,違えばfalse</returns>
    private bool checkCardSet()
    {
        UserData userData = calvonor.SingletonMono<ServerData>.instance.userData;

        // Each condition fails on its own: too little water, too little manure, or a combination
        // that HybridData rejects. Fusion is allowed only if none of them fails.
        if (m_HybridData.costWater > userData.water) { return false; }
        if (m_HybridData.costManure > userData.manure) { return false; }
        if (m_HybridData.isPossibleHybrid() == false) { return false; }

        return true;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// 状態に形にあった左パネルの表示
    /// </summary>
    private void showHybridStartUnselectable(bool flag)
    {
        m_HybridStartUnselectable.SetActive(flag);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// アイコンイベント設定
    /// </summary>
    private void setIconButtonEvent()
    {
        // The empty slot and the filled slot of the base icon both open the same base card
        // selection.
        m_BaseCharaItem.m_CharaIcon.setEmptyButtonEvent(m_CharaList.selectBaseCard);
        m_BaseCharaItem.m_CharaIcon.setIconButtonEvent(m_CharaList.selectBaseCard);

        for (int i = 0; i < m_MaterialCharaData.m_MaterialCharaItem.Length; ++i)
        {
            ThumbImageLoader icon = m_MaterialCharaData.m_MaterialCharaItem[i].m_CharaIcon;
            // Every material slot, empty or filled, calls the same selectMaterialCard handler.
            icon.setEmptyButtonEvent(m_CharaList.selectMaterialCard);
            icon.setIconButtonEvent(m_CharaList.selectMaterialCard);
        }
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// ボタンに見合うコライダーを添付。
    /// </summary>
    private void atachHybridButtonCollider(UIButton i_HybridButton)
    {
        m_HybridStartUnselectable = this.transform.Find("CharaHybrid/HybridStartUnselectable").gameObject;
        BoxCollider col = m_HybridStartUnselectable.AddComponent<BoxCollider>();

        // The overlay's collider copies the button's collider and adds one unit in x and y. For
        // example, a 200×60 button gives a 201×61 overlay, so it spans the whole button area.
        col.size = i_HybridButton.GetComponent<BoxCollider>().size + new UnityEngine.Vector3(1,1,0);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// ヘッダ更新。
    /// </summary>
    private void updateHeader()
    {
        // Only water and manure are refreshed, since those are the values a fusion spends.
        m_Header.updateManureAndWater();
    }
}
