/*
 * Plays the seed-get screen. Awake finds the seed icon, the effect and the shared footer speech
 * bubble. It hides the old bubble, which then only marks where the shared one is placed.
 * playGetSeed hides the header, positions the bubble and sets icon and message per dropped seed.
 * Each seed overwrites the previous one, so the last seed stays shown. It then waits for taps:
 * before the skip label a tap jumps to it, and after it a tap ends the sequence.
 */
using System.Collections;
using UnityEngine;

public class BattleResultGetSeedController : MonoBehaviour
{
    private BattleResultSeedIcon m_SeedIcon;

    /// <summary>
    /// 無くなったアトラスオブジェクト対策に最後だけはLWFを使って対応
    /// </summary>
    private AudioPlayer m_AudioPlayer;
    private WordsWindow m_WordsWindow;
    public EffectBase m_GetSeedEffect;
    //旧吹き出し
    private GameObject m_OldWordsWindow;

    private bool m_IsGetSeed;
    public bool isGetSeed
    {
        set { m_IsGetSeed = value; }
        get { return m_IsGetSeed; }
    }

    void Awake()
    {
        m_SeedIcon = GameObject.Find("SeedImage").AddComponent<BattleResultSeedIcon>();
        m_GetSeedEffect = GameObject.Find("GetSeedEffect").GetComponent<EffectBase>();
        m_AudioPlayer = AudioPlayer.findComponent();
        m_WordsWindow = GameObject.Find("CommonFooterMenuSD.psd").transform.Find("WordsWindow").GetComponent<WordsWindow>();
        //現時点の吹き出し
        m_OldWordsWindow = transform.FindChild("ResultGetSeed/WordsWindow").gameObject;
        m_OldWordsWindow.SetActive(false);
    }

    public void playEffect()
    {
        m_GetSeedEffect.playEffect("run");
    }

    public IEnumerator waitBGM()
    {
        // Polls the get_seed sound each frame and fades the BGM back in once it has stopped.
        while(m_AudioPlayer.findSEFromName("get_seed").isPlaying)
        {
            yield return 0;
        }
        m_AudioPlayer.playBGMWithFade(true, 0.5f);
    }

    public IEnumerator playGetSeed()
    {
        GameObject header = GameObject.Find("Header");
        header.SetActive(false);

        //旧吹き出しを設置
        Vector3 vec = GameObject.Find("UIRootMainMenu").transform.InverseTransformPoint(m_OldWordsWindow.transform.position);
        m_WordsWindow.transform.localPosition = vec;
        m_WordsWindow.show(true);

        ResultReward rewardObj = calvonor.SingletonMono<BattleData>.instance.reward;

        //シードにテキストとアイコンをセットする
        foreach(var seed in rewardObj.reward.dropSeedList)
        {
            FixedSeedData.Param seedParam = calvonor.SingletonMono<FixedData>.instance.seedData.findFromSeedId(seed.seedId);

            // An imageId of 0 falls back to the seed's own id.
            int imageId = seedParam.imageId == 0 ? seedParam.seedId : seedParam.imageId;

            //シード画像の設定
            m_SeedIcon.loadSeedIcon(imageId);

            //吹き出しにテキストセット
            string text = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_RESULT_GET_SEED").message;

            // The message's [%1] placeholder receives the seed name.
            text = text.Replace("[%1]", seedParam.seedName);

            m_WordsWindow.setUp(text);
        }

        LWF.Movie movie = m_GetSeedEffect.lwf.rootMovie;
        int loopFrame = movie.SearchFrame("skip");

        while(true)
        {
            if(Input.GetButtonDown("Fire1"))
            {
                // A current frame before the skip label means the intro is still running, so the
                // tap skips rather than ends.
                if (loopFrame > movie.currentFrame)
                {
                    m_GetSeedEffect.playEffect("skip");
                    m_AudioPlayer.stopSoundWithFade("get_seed", 0.5f);
                    // Waits out the 0.5 s sound fade before reading further taps.
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    CommonSEPlayer.findComponent().playTap();
                    break;
                }
            }

            yield return null;
        }
    }
}
