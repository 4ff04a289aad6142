/*
 * Plays the result of a character power-up. playHybrid raises a fade, shows the screen and starts
 * runHybrid. runHybrid downloads and draws the base card's pose image, hides the header and
 * footer, prepares a hidden before/after stats message and starts the effect. The effect's finish
 * callback shows that message in the shared footer speech bubble, and wait lifts the fade once the
 * card effect object exists. moveToBack stops the sound, restores the BGM, unloads the card assets
 * and returns to the previous screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラ強化完了画面
/// </summary>
/// <remarks>
/// 編成キャラ選択 → キャラ強化 → キャラ強化完了
/// </remarks>
public class CharaHybridFinishScreen : ScreenBase
{
    public HybridData m_HybridData;

    public CardImageLoader m_CardImageLoader;
    public WordsWindow m_WordsWindow;
    public HybridEffectPlayer m_HybridEffectPlayer;

    private GameObject m_HeaderObj;
    private GameObject m_FooterObj;


    private GameObject m_OldWordsWindow;                                    // 吹き出しの場所を取得

    /// <summary>
    /// NGUI colour tag used for changed values; setCapColor closes it with [-].
    /// </summary>
    private readonly string COLOR_GREEN_STRING = "[00FF00]";                // 上昇緑色コード

    #region Unity Method

    protected override void Awake() {
        base.Awake();

        m_HybridData = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<HybridData>();
        m_WordsWindow = GameObject.Find("CommonFooterMenuSD.psd").transform.Find("WordsWindow").GetComponent<WordsWindow>();
        m_HybridEffectPlayer = GameObject.Find("HybridEffect").GetComponent<HybridEffectPlayer>();
        // The effect player is handed this screen's HybridData instance.
        m_HybridEffectPlayer.m_HybridData = m_HybridData;
        m_HeaderObj = GameObject.Find("Header");
        m_FooterObj = GameObject.Find("FooterMenu");
        m_CardImageLoader = transform.Find("CharaHybridFinished/CharaPose").gameObject.AddComponent<CardImageLoader>();

        m_OldWordsWindow = transform.FindChild("CharaHybridFinished/WordsWindow").gameObject;
        // This in-screen bubble stays hidden and serves only as a position marker for
        // showWordsDialog.
        m_OldWordsWindow.SetActive(false);

    }   // Awake

    #endregion Unity Method

    public IEnumerator runHybrid()
    {
        int cardId = m_HybridData.baseCard.cardId;

        // Waits until the pose asset for the card is downloaded and loaded before the loader draws
        // the image.
        yield return StartCoroutine(
            calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(
            cardId, AssetBundleManager.ImageType.Pose, typeof(GameObject)
            )
        );
        m_CardImageLoader.loadWholeImage(cardId);

        hideFixedMenu();
        
        setDialogMessage();

        // Assigned before playhybridEffect starts, so the bubble appears when the main effect
        // reports that it has finished.
        m_HybridEffectPlayer.m_HybridMainEffect.effectFinish = showWordDialog;
        m_HybridEffectPlayer.playhybridEffect(cardId);

        // 強化完了シーケンスの終了待ち
        yield return StartCoroutine(wait());

    }   // runHybrid

    public void playHybrid()
    {
        // Depth 41 and show(1f, true) are set before the screen appears, so the fade covers it
        // while assets load.
        calvonor.SingletonMono<Fade>.instance.depth = 41f;
        calvonor.SingletonMono<Fade>.instance.show(1f, true);

        showScreen();
        StartCoroutine(runHybrid());
    }

    // 強化完了シーケンスが終了するまで待機.
    private IEnumerator wait() {

        // Polls once per frame until the effect player has created its card effect; until then the
        // fade stays up.
        while (null == m_HybridEffectPlayer.hybridCardEffect) {
            yield return 0;
        }

        //カード生成にかかる時間　0.1秒にミリ以下切り捨て　アニメーションの不調子
        yield return new WaitForSeconds(0.1f);

        calvonor.SingletonMono<Fade>.instance.hide();
    }

    public void showWordDialog()
    {
        showWordsDialog();
    }

    public void endEffect()
    {
        m_HybridEffectPlayer.endEffect();
    }

    public override void moveToBack()
    {
        hideScreen();

        // The compose sound and the BGM each fade over 0.5 seconds.
        AudioPlayer.findComponent().stopSoundWithFade("compose", 0.5f);
        AudioPlayer.findComponent().playBGMWithFade(true, 0.5f);

        //assetBundleManagerインスタンス
        calvonor.SingletonMono<AssetBundleManager>.instance.unloadForCard
        (
            m_HybridData.baseCard.cardId, 
            AssetBundleManager.ImageType.Card, 
            typeof(GameObject), 
            true
        );
        m_CardImageLoader.unloadWithAssetBundle();

        m_PreScreen.showScreen();

    }   // moveToBack

    public void setDialogMessage()
    {
        string message = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_CHARA_HYBRID_MESSAGE").message;
        // Odd placeholders get the old value and even ones the current value from setCapColor. For
        // example, level 5 raised to 7 fills [%1] with 5 and [%2] with [00FF00]7[-].
        message = message.Replace("[%1]", m_HybridData.oldLv.ToString());
        message = message.Replace("[%2]", setCapColor(m_HybridData.baseCard.lv, m_HybridData.oldLv, m_HybridData.baseCard.lv));
        message = message.Replace("[%3]", m_HybridData.oldExp.ToString());
        message = message.Replace("[%4]", setCapColor(m_HybridData.baseCard.exp, m_HybridData.oldExp, m_HybridData.baseCard.exp));
        message = message.Replace("[%5]", m_HybridData.oldHp.ToString());
        message = message.Replace("[%6]", setCapColor(m_HybridData.baseCard.hp, m_HybridData.oldHp, m_HybridData.baseCard.hp));
        message = message.Replace("[%7]", m_HybridData.oldAtk.ToString());
        message = message.Replace("[%8]", setCapColor(m_HybridData.baseCard.attack, m_HybridData.oldAtk, m_HybridData.baseCard.attack));

        m_WordsWindow.setUp(message);
        // The message is prepared now but stays hidden until the effect finishes and
        // showWordDialog runs.
        hideWordsDialog();


    }   // setDialogMessage

    private void hideFixedMenu()
    {
        // Header and footer stay hidden until showFixedMenu is called.
        m_HeaderObj.SetActive(false);
        m_FooterObj.SetActive(false);
    }   // hideFixedMenu

    /// <summary>
    /// 固定メニューを表示。
    /// </summary>
    public void showFixedMenu() {
        m_HeaderObj.SetActive(true);
        m_FooterObj.SetActive(true);
    }

    private void showWordsDialog() 
    {
        //	吹き出し場所の指定
        Vector3 localPos = GameObject.Find("UIRootMainMenu").transform.InverseTransformPoint(m_OldWordsWindow.transform.position);
        // localPos is the hidden marker's world position converted into UIRootMainMenu's local
        // space, and it is written as the footer bubble's localPosition.
        m_WordsWindow.transform.localPosition = localPos;

        m_WordsWindow.show(true);

    }   // showWordsDialog

    public void hideWordsDialog()
    {
        m_WordsWindow.hide();
    }   // hideWordsDialog

    //	convertValue：ステータスの現在値（強化後のステータス値があるもの）
    //	beforeValue：ステータスの過去の値（強化前のステータス値があるもの）
    //	afterValue：ステータスの値
    private string setCapColor(int convertValue, int beforeValue, int afterValue)
    {
        //	変化したら緑字
        if (afterValue != beforeValue)
        {
            // Reached when afterValue differs from beforeValue, and the number printed is
            // convertValue. Unchanged values go to the else branch and are wrapped in the white
            // tag [FFFFFF] instead.
            return COLOR_GREEN_STRING + convertValue.ToString() + "[-]";
        }
        else
        {
            return "[FFFFFF]" + convertValue.ToString() + "[-]";
        }
    }



} // CharaHybridFinishScreen
