/*
 * Runs the card fusion sequence: play waits for the base card's assets, clones a card layer,
 * starts the main and card animations and then polls taps. A tap while the main animation is
 * active skips to the success animation, whose message movies are held on a frame from the rate
 * data. A later tap shows a level-limit dialog or ends everything. setUp must run first so the
 * main and success effects are initialized.
 */
using UnityEngine;
using System.Collections;

public class HybridEffectPlayer : MonoBehaviour
{
    private GameObject m_HybridCardEffectClone;
    private HybridCardEffect m_HybridCardEffect;
    public HybridMainEffect m_HybridMainEffect;
    public HybridSuccessEffect m_HybridSuccessEffect;
    public HybridData m_HybridData;

    public HybridCardEffect hybridCardEffect { get { return m_HybridCardEffect; } }

    void Awake()
    {
        // Template found by scene name; setCardEffect clones it on each play.
        m_HybridCardEffectClone = GameObject.Find("PlayHybridCard");
        m_HybridCardEffect = null;
    }

    public void setUp()
    {
        m_HybridMainEffect.initialize();
        m_HybridSuccessEffect.initialize();
    }

    public void playhybridEffect(int i_CardId)
    {
        StartCoroutine(play(i_CardId));
    }

    public IEnumerator play(int i_CardId)
    {
        // Waits for the card bundle before cloning, since loadEffect takes its texture from that
        // card's bundle name.
        yield return StartCoroutine(calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(i_CardId, AssetBundleManager.ImageType.Card, typeof(GameObject)));

        setCardEffect(i_CardId);

        AudioPlayer.findComponent().playSE("compose");

        m_HybridMainEffect.playEffect("start");
        m_HybridCardEffect.playEffect("start");

        StartCoroutine(tapCheck());
    }

    public void playSuccessEffect()
    {
        m_HybridMainEffect.stopEffect();
        m_HybridCardEffect.stopEffect();

        m_HybridMainEffect.effectFinish();
        // All three message movies are held on this same frame.
        var frame = m_HybridData.rateData.effectFrame;
        m_HybridSuccessEffect.playEffect("start");
        m_HybridSuccessEffect.findMovie("message1").GotoAndStop(frame);
        m_HybridSuccessEffect.findMovie("message2").GotoAndStop(frame);
        m_HybridSuccessEffect.findMovie("message3").GotoAndStop(frame);

        AudioPlayer.findComponent().playSE("compose_success");
        AudioPlayer.findComponent().playVoice("gouseiseikou2");
    }

    public void endEffect()
    {
        m_HybridMainEffect.stopEffect();
        m_HybridSuccessEffect.endEffect();
    }

    public void setCardEffect(int i_CardId)
    {
        var obj = Instantiate(m_HybridCardEffectClone) as GameObject;
        obj.transform.parent = this.transform;

        m_HybridCardEffect = obj.GetComponent<HybridCardEffect>();

        m_HybridCardEffect.loadEffect(i_CardId);
    }

    private IEnumerator tapCheck()
    {
        while (true)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                // Main animation still active means the tap skips straight to the success part.
                if (m_HybridMainEffect.gameObject.activeSelf)
                {
                    playSuccessEffect();
                }
                else if (m_HybridSuccessEffect.isPlaying() && !m_HybridSuccessEffect.isSkip)
                {
                    // Dialog only when the card just reached maxLv, gained levels this time and
                    // maxLv differs from levelCap; e.g. lv 50 = maxLv 50, oldLv 45, levelCap 70
                    // shows it, while levelCap 50 ends directly.
                    if (m_HybridData.baseCard.maxLv == m_HybridData.baseCard.lv &&
                        m_HybridData.baseCard.lv != m_HybridData.oldLv &&
                        m_HybridData.baseCard.param.levelCap != m_HybridData.baseCard.lv)
                    {
                        showDialog();
                        break;
                    }
                    else
                    {
                        endEffect();
                        break;
                    }
                }
            }

            // Yields one frame per pass, so the button is checked every frame until a break.
            yield return 0;
        }
    }

    private void showDialog()
    {
        var smallDialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;
        // Set replaces earlier OK handlers, so repeated dialogs don't pile up endEffect calls.
        EventDelegate.Set(smallDialog.buttonOk.onClick, () =>
        {
            smallDialog.HideDialog();
            this.endEffect();
        });
        smallDialog.SetTextFromDefine("MSG_HYBRID_LV_LIMITED");
        smallDialog.ShowDialogOk();
    }
}
