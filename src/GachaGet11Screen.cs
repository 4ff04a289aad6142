using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Shows eleven-draw results one card at a time; a tap advances after each rarity fade-in, and Skip
/// ends at once.
/// </summary>
public class GachaGet11Screen : ScreenBase {
	private GachaEffectLoop m_EffectLoop;
	private GachaEffectRarity m_EffectRarity;
	private CardImageLoader m_CardImage;
	private WordsWindow m_WordsWindow;
	private HarvestFooter m_HarvestFooter;
	private UIButton m_Skip;
	private OutOfAreaCollider m_Collider;

	private GameObject m_Header;
	private GameObject m_Footer;

	private List<int> m_CharaIdList;	
	public List<int> charaIdList {
		set {m_CharaIdList = value;}
		get {return m_CharaIdList;}
	}	
	private bool[] m_IsLoading;
	private int m_ShowIndex = 0;

	private System.Action m_NextScene;
	public System.Action nextScene {
		set {m_NextScene = value;}
		get {return m_NextScene;}
	}
	

	protected override void Awake() {
		base.Awake();
		m_EffectLoop = GameObject.Find("EffectGachaPlay11_Loop").GetComponent<GachaEffectLoop>();
		m_EffectRarity = GameObject.Find("EffectGachaPlay11_Rarity").GetComponent<GachaEffectRarity>();
		m_CardImage = transform.FindChild("CharaPose").gameObject.AddComponent<CardImageLoader>();
		m_HarvestFooter = GameObject.Find("HarvestFooter").GetComponent<HarvestFooter>();
		m_Skip = GameObject.Find("Skip").GetComponent<UIButton>();

		m_Header = GameObject.Find("CommonHeaderMenuSD.psd");
		Transform trans = GameObject.Find("CommonFooterMenuSD.psd").transform;
		m_Footer = trans.FindChild("FooterMenu").gameObject;
		m_WordsWindow = trans.FindChild("WordsWindow").GetComponent<WordsWindow>();

		m_Skip.gameObject.SetActive(false);
	}


	// Use this for initialization
	void Start () {
		m_Collider = transform.FindChild("OutOfArea").GetComponent<OutOfAreaCollider>();
		EventDelegate.Set(m_Skip.onClick, pushSkip);
	}


	private void pushSkip() {
		CommonSEPlayer.findComponent().playTap();
		endScreen();
	}


	public void startGachaGet(int i_EffectId = 0) {
		StartCoroutine(playGachaGet(i_EffectId));
	}


	// 表示するカード画像をロードする
	private IEnumerator loadImageData(int index) {
		// The flag is cleared only after the pose image has loaded; the icon load runs in parallel
		// and is not waited on.
		m_IsLoading[index] = true;
		StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(m_CharaIdList[index], AssetBundleManager.ImageType.Icon, typeof(GameObject)));
		yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(m_CharaIdList[index], AssetBundleManager.ImageType.Pose, typeof(GameObject)));
		m_IsLoading[index] = false;
	}


	public IEnumerator playGachaGet(int i_EffectId) {
		m_ShowIndex = 0;
		// Every card starts loading at once; display waits only on the card about to be shown.
		m_IsLoading = new bool[m_CharaIdList.Count];
		for(int i = 0; i < m_CharaIdList.Count; i++) {
			StartCoroutine(loadImageData(i));
		}

		// An empty id list makes this index out of range.
		while(m_IsLoading[m_ShowIndex]) {
			yield return 0;
		}
		
		if(m_EffectRarity.lwf == null) {
			m_EffectRarity.load();
		}
		m_EffectLoop.play();

		yield return new WaitForSeconds(0.1f);
		Fade.instance.startFadeIn(Color.black);
		while(m_EffectLoop.isPlayMovie) {
			yield return 0;
		}
		showCharacter();
	}


	private void showCharacter() {
		StartCoroutine(showNextCharacter());
	}


	private IEnumerator showNextCharacter() {
		while(m_IsLoading[m_ShowIndex]) {
			yield return 0;
		}

		int cardId = m_CharaIdList[m_ShowIndex];
		FixedCardData.Param cardData = FixedData.instance.cardData.findFromCardId(cardId);
		m_CardImage.loadWholeImage(cardId);
		m_WordsWindow.setUp(cardData.harvestSpeech);
		m_WordsWindow.show(true);

		CardData cardEntity = new CardData(cardId, 1);	// 真贋はわからないのでいったんノーマル指定
		m_HarvestFooter.show(cardEntity);

		// Rarity 5 uses animation frame 6; every other rarity uses frame 4.
		m_EffectRarity.rarity = (cardData.rare == 5)? 6 : 4;
		m_ShowIndex++;
		if(m_ShowIndex < m_CharaIdList.Count) {
			// Taps are accepted only after the fade-in ends; the fade-out then shows the next card
			// through fadeOutEnd.
			m_EffectRarity.fadeInEnd = () => {
				m_Collider.onClick = () => {
					goNext();
				};
			};
			m_EffectRarity.fadeOutEnd = showCharacter;
		}
		else {
			m_EffectRarity.fadeInEnd = () => {
				m_Collider.onClick = () => {
					endScreen();
				};
			};
			m_EffectRarity.fadeOutEnd = null;
		}
		m_EffectRarity.play();

		// The loop restarts one frame after the rarity animation so both do not start on the same
		// frame.
		yield return 0;
		m_EffectLoop.playLoop();
		m_Skip.gameObject.SetActive(true);
	}


	private void goNext() {
		m_Collider.onClick = null;
		m_EffectRarity.fadeOut();
	}


	private void endScreen() {
		StartCoroutine(end());
	}


	/// <summary>
	/// Unloading waits for every image that is still loading, since a skip can come before all
	/// downloads finish.
	/// </summary>
	private IEnumerator end() {
		m_EffectRarity.stop();

		Fade.instance.depth = 60;
		Fade.instance.startFadeOut(Color.black, Color.black, null, 0);
		while(!Fade.instance.isFadeEnd) {
			yield return 0;
		}

		hideScreen();
		nextScene();

		for(int i = 0; i < m_CharaIdList.Count; i++) {
			while(m_IsLoading[i]) {
				yield return 0;
			}
			m_CardImage.unload();
			AssetBundleManager.instance.unloadForCard(m_CharaIdList[i], AssetBundleManager.ImageType.Pose, typeof(GameObject), true);
		}
		AudioPlayer.findComponent().playBGMWithFade();
	}


	public override void showScreen() {
		m_Header.SetActive(false);
		m_Footer.SetActive(false);
		base.showScreen();
	}


	public override void hideScreen() {
		m_Header.SetActive(true);
		m_Footer.SetActive(true);
		m_Skip.gameObject.SetActive(false);
		m_Collider.onClick = null;
		base.hideScreen();
	}
}
