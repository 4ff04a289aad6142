/*
 * Plays the harvest presentation for one card over the whole screen. playHarvest runs the optional
 * start action, fades, shows the screen and starts runHarvest. runHarvest loads the pose image,
 * hides the shared header and footer, shows the speech window and card footer, and starts the
 * background effect. Taps go to OnClick: while the flower effect is open the first tap skips to
 * the looping state, and a later tap disables the collider and stops the effect. moveToBack runs
 * the end action and restores the previous screen and menus.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 収穫演出画面
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class FarmPlayHarvestScreen : ScreenBase
{
    // 描画
    public CardImageLoader m_HarvestCard;

    // 収穫エフェクト
    public HarvestEffectPlayer m_EffectPlayer;

    // メッセージウィンドウ
    public WordsWindow m_WordsWindow;

    // ページ共通ヘッダー・フッター
    private GameObject m_HeaderObj;
    private GameObject m_FooterObj;

    // 収穫時画面のフッター
    public HarvestFooter m_HarvestFooter;

    // 開始時のアクション
    private System.Action m_StartAction;

    // 終了時のアクション
    private System.Action m_EndAction;

    // コライダ
    private BoxCollider m_Collider;

    // アニメーション終了フラグ
    public bool isAnimEnd;

    /// <summary>
    /// 開始時アクション
    /// </summary>
    public System.Action startAction
    {
        set { m_StartAction = value; }
    }

    /// <summary>
    /// 終了時アクション
    /// </summary>
    public System.Action endAction
    {
        set { m_EndAction = value; }
    }

    #region Initialize Methods
    /// <summary>
    /// コンポーネント・ゲームオブジェクト取得
    /// </summary>
    protected override void Awake()
    {
        // エフェクト
        GameObject lwfObj = GameObject.Find("LWF");
        // Assumes a scene object named LWF with a HarvestEffect child.
        m_EffectPlayer = lwfObj.transform.FindChild("HarvestEffect").GetComponent<HarvestEffectPlayer>();

        // 収穫キャラ画像
        m_HarvestCard = transform.FindChild("PlayHarvest/CharaPose").gameObject.AddComponent<CardImageLoader>();

        // メッセージウィンドウ
        m_WordsWindow = GameObject.Find("CommonFooterMenuSD.psd").transform.Find("WordsWindow").GetComponent<WordsWindow>();

        // フッター
        m_HarvestFooter = GameObject.Find("HarvestFooter").GetComponent<HarvestFooter>();

        // コライダ
        m_Collider = gameObject.AddComponent<BoxCollider>();

        // ヘッダー・フッター
        m_HeaderObj = GameObject.Find ("Header");
        m_FooterObj = GameObject.Find ("FooterMenu");

        // 吹き出しを非表示に
        transform.FindChild("PlayHarvest/WordsWindow").gameObject.SetActive(false);
    }

    /// <summary>
    /// キャプション非表示
    /// </summary>
    public override void hideCaption()
    {
        // スキップボタンあるので消しません
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void initialize()
    {
        // The collider is sized to cover the screen so that a tap anywhere reaches OnClick.
        m_Collider.size = GlobalDefine.SCREEN_COLLIDER_SIZE;
    }
    #endregion

    /// <summary>
    /// OnEnable
    /// </summary>
    protected override void OnEnable()
    {
        // Re-enables the collider that OnClick disabled before leaving, so the next harvest
        // accepts taps again.
        base.OnEnable();
        // コライダ有効化
        m_Collider.enabled = true;
    }

    /// <summary>
    /// 収穫演出
    /// </summary>
    /// <param name="i_CardId"></param>
    public void playHarvest(int i_CardId)
    {
        if (m_StartAction != null)
        {
            m_StartAction();
        }
        // Fades in before showScreen; the fade is removed at the end of runHarvest, after the
        // sound plays.
        Fade.instance.show(1.0f, true);
        showScreen();
        StartCoroutine(runHarvest(i_CardId));
    }

    /// <summary>
    /// 収穫演出の実体
    /// </summary>
    IEnumerator runHarvest(int i_CardId)
    {

        // Fixed card data supplies the speech text and rarity used below.
        FixedCardData.Param cardData = FixedData.instance.cardData.findFromCardId(i_CardId);

        // 画像ファイルの読み込み
        yield return StartCoroutine(downLoadImage(i_CardId));

        // 収穫キャラ画像読み込み
        m_HarvestCard.loadWholeImage(i_CardId);

        // ページ共通ヘッダー・フッターを非表示
        hideFixedMenu();

        // メッセージウィンドウ開始
        m_WordsWindow.setUp(cardData.harvestSpeech);
        showWordsDialog();

        // 今回手に入れたカード
        int cardIndex = ServerData.instance.userCardData.cardNum - 1;
        // Reads the last entry of the user's card list, so the harvested card must already be
        // appended. Example: with cardNum 5 it reads index 4.
        CardData cardEntity = ServerData.instance.userCardData.cardList[cardIndex];

        // 収穫キャラ情報書き出し
        m_HarvestFooter.show(cardEntity);
      
        // エフェクト開始
        m_EffectPlayer.playBackGroundEffect(cardData.rare);

        // 再生が始まっていなければ1フレーム待機
        if (!m_EffectPlayer.m_BackGroundEffect.isPlaying())
        {
            // At most one frame is waited here, and only if the effect has not started yet.
            yield return 0;
        }

        yield return new WaitForSeconds(0.1f);

        // 収穫SE再生
        AudioPlayer.findComponent().playSE("harvest", false);

        // フェードアウト
        Fade.instance.hide();
    }

    /// <summary>
    /// playHarvestの終了時引数あり版
    /// </summary>
    public void playHarvest(int i_CardId, System.Action finishCallBack)
    {
        playHarvest(i_CardId);
        // The callback is set after playHarvest returns; runHarvest has already paused at its
        // download, so the callback is in place before the effect starts.
        m_EffectPlayer.m_BackGroundEffect.finishCallBack = finishCallBack;
    }

    /// <summary>
    /// クリック
    /// エフェクト・フェードアウト終了後に戻る
    /// </summary>
    void OnClick()
    {
        // First tap while the flower is open: the effect jumps to its loop and isAnimEnd is set,
        // without leaving the screen.
        if (m_EffectPlayer.isOpenFlower())
        {
            m_EffectPlayer.skipEffect();
            m_EffectPlayer.loopEffect();
            isAnimEnd = true;
            return;
        }

        // クリック誤爆防止でコライダを切る
        m_Collider.enabled = false;
        // backScreen only stops the effect and waits for it to end; it does not call moveToBack
        // itself.
        StartCoroutine(backScreen());
    }

    /// <summary>
    /// ロードしていない場合、ロードする
    /// </summary>
    private IEnumerator downLoadImage(int i_CardId)
    {
        // 元画像はEFFECT_LOADSTEP_COMPLETE後に読む
        StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(i_CardId, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
        // The icon download is started without waiting; only the pose download is awaited before
        // loadWholeImage uses it.
        yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(i_CardId, AssetBundleManager.ImageType.Pose, typeof(GameObject)));
    }

    /// <summary>
    /// エフェクトを止めて再生終了まで待機
    /// </summary>
    public IEnumerator backScreen()
    {
        // Polls once per frame until the background effect reports it has stopped.
        m_EffectPlayer.stopBackGroundEffect();
        while (m_EffectPlayer.m_BackGroundEffect.isPlaying())
        {
            yield return 0;
        }
    }

    /// <summary>
    /// ページ共通ヘッダー・フッターを非表示にする
    /// </summary>
    public void hideFixedMenu()
    {
        m_HeaderObj.SetActive (false);
        m_FooterObj.SetActive (false);
    }

    /// <summary>
    /// ページ共通ヘッダー・フッターを表示する
    /// </summary>
    public void showFixedMenu()
    {
        m_HeaderObj.SetActive (true);
        m_FooterObj.SetActive (true);
    }

    /// <summary>
    /// メッセージ表示
    /// </summary>
    private void showWordsDialog()
    {
        m_WordsWindow.show(true);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void hideWordsDialog()
    {
        m_WordsWindow.hide();
    }

    /// <summary>
    /// 前の画面に戻る
    /// </summary>
    public override void moveToBack()
    {
        // Order: the end action first, then the menus are restored and this screen is hidden
        // before the previous screen is shown.
        if (m_EndAction != null)
        {
            m_EndAction();
        }
        hideWordsDialog();
        showFixedMenu();
        hideScreen();
        // presreenに戻ってからアニメーションが終了すると
        // エフェクトが再生できないことがあるのでここでアニメーションをさせない
        preScreen.showScreen();
        // Cleared so the next harvest starts with the flag unset.
        isAnimEnd = false;
        m_HarvestFooter.hide();
        // Releases the loaded card image and its asset bundle when leaving.
        m_HarvestCard.unloadWithAssetBundle();
    }
}
