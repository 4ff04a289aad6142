/*
 * Plays the full-screen sell animation for one cloned effect. load starts the pose download, and
 * play may be called before it ends: playImpl waits on m_IsLoaded, then loads and starts the pose
 * and main layers. playing lets a tap send both layers to their end label. Once neither layer
 * plays, the screen fades back in, the pose assets are unloaded and the clone destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SellCardEffect : MonoBehaviour
{
    public SellCardEffectMain m_MainEffect;
    public SellCardEffectPose m_PoseEffect;
    private int m_CardId;
    private bool m_IsLoaded;

    public void setUp()
    {
        m_MainEffect.initialize();
    }

    public void load(int i_CardId)
    {
        m_CardId = i_CardId;

        StartCoroutine(downloadAtlas());
    }

    public void play()
    {
        StartCoroutine(playImpl());
    }

    private IEnumerator playImpl()
    {
        while (!m_IsLoaded)
        {
            yield return 0;
        }

        m_PoseEffect.load(m_CardId);
        m_MainEffect.load();

        m_PoseEffect.playEffect("start");
        m_MainEffect.playEffect("start");

        StartCoroutine(playing());
    }

    public void stop()
    {
        m_PoseEffect.playEffect("end");
        m_MainEffect.playEffect("end");
    }

    public IEnumerator playing()
    {
        while (isPlaying())
        {
            if (Input.GetButtonDown("Fire1"))
            {
                this.stop();
            }

            yield return 0;
        }

        // Quick 0.2 s fade-in; its callback puts fade depth back to 29 after SellCardList raised
        // it to 31.
        calvonor.SingletonMono<Fade>.instance.m_FadeSec = 0.2f;
        calvonor.SingletonMono<Fade>.instance.startFadeIn(Color.black, resetFadeDepth);

        calvonor.SingletonMono<AssetBundleManager>.instance.unloadForCard(m_CardId, AssetBundleManager.ImageType.Pose, typeof(GameObject), true);

        // Each sale clones a new effect, so the clone removes itself here.
        Destroy(this.gameObject);
    }

    private void resetFadeDepth()
    {
        var fade = calvonor.SingletonMono<Fade>.instance;
        fade.depth = 29f;
    }

    private bool isPlaying()
    {
        return m_PoseEffect.isPlaying() || m_MainEffect.isPlaying();
    }

    private IEnumerator downloadAtlas()
    {
        var bundleManager = calvonor.SingletonMono<AssetBundleManager>.instance;

        yield return StartCoroutine(bundleManager.downloadAndLoadAssetForCard(m_CardId, AssetBundleManager.ImageType.Pose, typeof(GameObject)));
        m_IsLoaded = true;
    }
 }
