/*
 * Shows a single-draw result. playGachaGet loads the card's assets, shows its speech and footer,
 * plays one of two GachaEffect movies and waits for the reveal, then arms a full-screen collider.
 * A tap runs end(), which fades out, restores the header and footer, calls nextScene and unloads
 * the image. For types 2 and 4 the first tap only swaps in a seed message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GachaGetScreen : ScreenBase {
	private GachaEffect m_EffectR;
	private GachaEffect m_EffectSR;
	private GachaEffect m_PlayEffect;
	private CardImageLoader m_CardImage;
	private WordsWindow m_WordsWindow;
	private HarvestFooter m_HarvestFooter;
	private OutOfAreaCollider m_Collider;

	private GameObject m_Header;
	private GameObject m_Footer;
	private string m_CardName;
	private int m_GachaType;
	public int gachaType {
		set {m_GachaType = value;}
	}

	private System.Action m_NextScene;
	public System.Action nextScene {
		set {m_NextScene = value;}
		get {return m_NextScene;}
	}

	protected override void Awake() {
		base.Awake();
		m_EffectR = GameObject.Find("EffectGachaPlay_R").GetComponent<GachaEffect>();
		m_EffectSR = GameObject.Find("EffectGachaPlay_SR").GetComponent<GachaEffect>();
		m_CardImage = transform.FindChild("CharaPose").gameObject.AddComponent<CardImageLoader>();
		m_HarvestFooter = GameObject.Find("HarvestFooter").GetComponent<HarvestFooter>();

		m_Header = GameObject.Find("CommonHeaderMenuSD.psd");
		Transform trans = GameObject.Find("CommonFooterMenuSD.psd").transform;
		m_Footer = trans.FindChild("FooterMenu").gameObject;
		m_WordsWindow = trans.FindChild("WordsWindow").GetComponent<WordsWindow>();

		// The collider gets an onClick handler only after the reveal, and hideScreen clears it, so
		// it has no handler during the animation.
		GameObject oow = new GameObject("OutOfArea");
		oow.transform.parent = transform;
		oow.transform.localScale = Vector3.one;
		oow.layer = gameObject.layer;
		m_Collider = oow.AddComponent<OutOfAreaCollider>();
	}


	public void startGachaGet(int i_CardId, int i_EffectId = 0) {
		StartCoroutine(playGachaGet(i_CardId, i_EffectId));
	}


	public IEnumerator playGachaGet(int i_CardId, int i_EffectId) {
		FixedCardData.Param cardData = FixedData.instance.cardData.findFromCardId(i_CardId);
		m_CardName = cardData.cardName;
		// The icon download starts without being waited on; only the pose asset is awaited before
		// the image loads.
		StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(i_CardId, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
		yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(i_CardId, AssetBundleManager.ImageType.Pose, typeof(GameObject)));

		m_CardImage.loadWholeImage(i_CardId);
		m_WordsWindow.setUp(cardData.harvestSpeech);
		m_WordsWindow.show(true);

		CardData cardEntity = new CardData(i_CardId, 1);	// 真贋はわからないのでいったんノーマル指定
		m_HarvestFooter.show(cardEntity);

		// An effectId of 0 picks the R effect and any other value picks the SR effect; rare 5
		// gives rarity frame 6 and any other value gives 4, so rare 3 plays frame 4.
		m_PlayEffect = (i_EffectId == 0)? m_EffectR : m_EffectSR;
		m_PlayEffect.rarity = (cardData.rare == 5)? 6 : 4;
		m_PlayEffect.play();
		yield return new WaitForSeconds(0.1f);
		Fade.instance.startFadeIn(Color.black);
		// Polls every frame until the effect's event handler clears isPlayMovie.
		while(true) {
			if(!m_PlayEffect.isPlayMovie) {
				break;
			}
			yield return 0;
		}

		if(m_GachaType == 2 || m_GachaType == 4) {
			m_Collider.onClick = pushSeedScreen;
		}
		else {
			m_Collider.onClick = pushScreen;
		}
		AudioPlayer.findComponent().playSE("harvest");
	}


	/// <summary>
	/// たね取得時のメッセージを表示
	/// </summary>
	private void pushSeedScreen() {
		// Shows the card name and the seed message, then rebinds the tap so the next one closes
		// the screen.
		m_WordsWindow.setUp("『" + m_CardName + "』\n" + FixedData.instance.textData.findFromDefineName("MSG_GACHA_GET_SEED_SINGLE").message);
		m_Collider.onClick = pushScreen;
	}


	/// <summary>
	/// エフェクト表示後のタップで画面を終了
	/// </summary>
	private void pushScreen() {
		endScreen();
	}


	private void endScreen() {
		StartCoroutine(end());
	}


	private IEnumerator end() {
		AudioPlayer.findComponent().stopSoundWithFade("harvest");
		m_PlayEffect.stop();

		Fade.instance.startFadeOut(Color.black, Color.black, null, 0);
		while(!Fade.instance.isFadeEnd) {
			yield return 0;
		}

		m_WordsWindow.hide();
		m_HarvestFooter.hideAndUnload();
		hideScreen();
		// Called without a null check, so nextScene must already be set, as GachaController does
		// in Start.
		nextScene();

		m_CardImage.unloadWithAssetBundle();
		AudioPlayer.findComponent().playBGMWithFade();
		Fade.instance.startFadeIn(Color.black);
	}


	/// <summary>
	/// The shared header and footer are hidden while this screen is up, and hideScreen turns them
	/// back on.
	/// </summary>
	public override void showScreen() {
		m_Header.SetActive(false);
		m_Footer.SetActive(false);
		base.showScreen();
	}


	public override void hideScreen() {
		m_Header.SetActive(true);
		m_Footer.SetActive(true);
		m_Collider.onClick = null;
		base.hideScreen();
	}
}
