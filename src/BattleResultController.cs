/*
 * Runs the battle result scene. If no battle decks are present, Start builds test data with a win
 * and one dropped seed. It then waits for the DLC atlas, sets up audio, runs Init, fades in and
 * plays the result. Init loads player card icons, hides both views, decides whether a seed was
 * dropped, sets up the reward view and resets the header to pre-battle values. playResult shows
 * the reward animation, then the seed sequence or an error dialog, and finally clears the result
 * data and loads the next scene. Because the result is cleared only at the end, every step before
 * it can read the reward data.
 */
using System.Collections;
using UnityEngine;

public class BattleResultController : MonoBehaviour
{
    public BattleResultRewardViewController rewardView;
    public BattleResultGetSeedController getSeed;

    private AudioPlayer m_AudioPlayer;
    private CommonSEPlayer m_SEPlayer;

    private void Awake()
    {
        rewardView = GameObject.Find("BattleResultRewardSD.psd").AddComponent<BattleResultRewardViewController>();
        getSeed = GameObject.Find("BattleResultGetSeedSD.psd").AddComponent<BattleResultGetSeedController>();
    }

    private IEnumerator Start()
    {
        // Fallback when entering without battle data: builds a battle and result, forces WIN and
        // adds the first seed entry from fixed data.
        if (calvonor.SingletonMono<BattleData>.instance.playerDeck == null || calvonor.SingletonMono<BattleData>.instance.enemyDeck == null)
        {
            Debug.Log("Create test data.");
            calvonor.SingletonMono<BattleData>.instance.setupBattle();

            calvonor.SingletonMono<BattleData>.instance.setupResult();

            calvonor.SingletonMono<BattleData>.instance.battleResult = BattleDefine.Result.WIN;

            ResultReward.DropSeed seed = new ResultReward.DropSeed();
            seed.seedId = calvonor.SingletonMono<FixedData>.instance.seedData.param[0].seedId;
            calvonor.SingletonMono<BattleData>.instance.reward.reward.dropSeedList.Add(seed);
        }

        AtlasResolutionManager atlasManager = AtlasResolutionManager.findComponent();
        StartCoroutine(atlasManager.loadDLCAtlas());

        // Polls every frame until the atlas download reports completion; audio setup starts only
        // after that.
        while (!atlasManager.checkDowloadCompleted())
        {
            yield return 0;
        }

        m_AudioPlayer = AudioPlayer.findComponent();
        m_SEPlayer = CommonSEPlayer.findComponent();
        Fade fade = calvonor.SingletonMono<Fade>.instance;

        //サウンドのセットアップの前にレベルが外に取れるようにしとかないといかん
        //sound,bgmのセットアップ
        yield return StartCoroutine(m_AudioPlayer.setup(0, GlobalDefine.Scene.BATTLE_RESULT));

        yield return StartCoroutine(Init());

        yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);

        // フェードを開始
        fade.startFadeIn(Color.black, null);

        calvonor.SingletonMono<LoadingIcon>.instance.hide();
        calvonor.SingletonMono<Tips>.instance.hide();

        m_AudioPlayer.playBGMWithFade(true, 0.5f);

        yield return StartCoroutine(playResult());
    }

    private IEnumerator playResult()
    {
        rewardView.gameObject.SetActive(true);

        yield return StartCoroutine(rewardView.playReward());

        // isGetSeed was set in Init from a non-empty drop list. Only the first dropped seed is
        // checked, and a non-empty returned string is shown as the message.
        if (getSeed.isGetSeed)
        {
            string exceptionMessage = calvonor.SingletonMono<FixedData>.instance.seedData.exist(calvonor.SingletonMono<BattleData>.instance.reward.reward.dropSeedList[0].seedId);
            if (string.IsNullOrEmpty(exceptionMessage))
            {
                yield return StartCoroutine(playGetSeed());
            }
            else
            {
                yield return StartCoroutine(showExceptionDialog(exceptionMessage));
            }
        }

        calvonor.SingletonMono<BattleData>.instance.clearResult();
        moveToStageSelect();
    }

    private IEnumerator Init()
    {
        yield return StartCoroutine(loadAssetBundle());

        // Both views start hidden; playResult reveals the reward view and playGetSeed swaps to the
        // seed view.
        rewardView.gameObject.SetActive(false);
        getSeed.gameObject.SetActive(false);

        ResultReward rewardObj = calvonor.SingletonMono<BattleData>.instance.reward;
        getSeed.isGetSeed = rewardObj.reward.dropSeedList.Count > 0;

        rewardView.setUp();

        // The header shows pre-battle level, EXP, water and manure so the result animation can
        // advance from them.
        backBeforeStatus();

        rewardView.gameObject.AddComponent<BattleResultRewardScreen>();

        // GameObject.Find only finds active objects, so FooterMenu must still be active at this
        // point.
        GameObject.Find("FooterMenu").SetActive(false);
    }

    private void moveToStageSelect()
    {
        calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE, 31, requestQuestTop);
    }

    private IEnumerator requestQuestTop()
    {
        yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestQuestTop(null));
    }

    private IEnumerator fadeOutIn()
    {
        Fade fade = calvonor.SingletonMono<Fade>.instance;
        // Changes the shared Fade singleton's speed, so the change persists for later fades too.
        fade.m_FadeSec = 0.2f;

        fade.startFadeOut(Color.black, null);
        m_AudioPlayer.stopCurrentBGMWithFade(0.5f);
        // Fade-in and the get_seed sound start only once the fade-out has fully ended.
        while (!fade.isFadeEnd)
        {
            yield return 0;
        }

        fade.startFadeIn(Color.black, null);
        calvonor.SingletonMono<LoadingIcon>.instance.hide();

        m_AudioPlayer.playSEWithFade("get_seed", false ,0.5f);

        // Not awaited: waitBGM resumes the BGM in the background once the get_seed sound stops.
        StartCoroutine(getSeed.waitBGM());
    }

    private IEnumerator playGetSeed()
    {
        yield return StartCoroutine(fadeOutIn());

        // The effect is started one frame before the seed view is shown and the reward view
        // hidden.
        getSeed.playEffect();
        yield return 0;

        getSeed.gameObject.SetActive(true);
        rewardView.gameObject.SetActive(false);

        yield return StartCoroutine(getSeed.playGetSeed());
    }

    private IEnumerator showExceptionDialog(string i_ExceptionMessage)
    {
        bool isPreposition = false;
        ConfirmDialog dialog = calvonor.SingletonMono<Dialog>.instance.confirm;
        dialog.labelText.text = i_ExceptionMessage;

        // EventDelegate.Set replaces any existing OK handlers. The lambda sets the captured local
        // flag that the loop below polls.
        EventDelegate.Set(
            dialog.buttonOk.onClick,
            () =>
            {
                dialog.HideDialog();
                m_SEPlayer.playYes();

                isPreposition = true;
            }
        );

        dialog.ShowDialogOk();
        while (!isPreposition)
        {
            yield return 0;
        }

        yield return 0;
    }

    /// <summary>
    /// 前回リザルト画面で表示したステータスを表示する
    /// ※次につなげるためのシーンの遷移の間を、私が実装していないので、来タイミングが特殊になっている
    /// 経験値のインクリメント等の処理が完了した後HomeSceneで実施するのと同様の処理をここで行う
    /// </summary>
    private void backBeforeStatus()
    {
        HeaderUserStatusSetter status = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();

        ResultReward.UserGrowExp userGrow = calvonor.SingletonMono<BattleData>.instance.reward.grow.userGrow;
        ResultReward.Reward reward = calvonor.SingletonMono<BattleData>.instance.reward.reward;

        status.statusOptionSet(
            userGrow.beforeLv, 
            userGrow.beforeExp
            );

        status.waterNum.text = reward.beforeWater.ToString();
        status.manureNum.text = reward.beforeManure.ToString();
    }

    private IEnumerator loadAssetBundle()
    {
        // Loads icon bundles one card at a time, skipping empty slots and card id 0.
        foreach (var card in calvonor.SingletonMono<BattleData>.instance.playerDeck.cardList)
        {
            if(card == null || card.cardEntity == null)
            {
                continue;
            }

            int cardId = card.cardEntity.cardId;

            if (cardId == 0)
            {
                continue;
            }

            yield return StartCoroutine(calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(cardId, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
        }
    }
}
