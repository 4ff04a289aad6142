/*
 * Runs the gacha scene. Awake finds the top screen, the dialogs and the result screens in the
 * hierarchy and attaches their components. Start waits for the DLC atlases, the LWF data and the
 * audio, then requests the top data and shows the top screen. StartGacha sends a draw by type to a
 * single-draw or an eleven-draw coroutine, whose WebAPI callbacks write the result into m_CardId,
 * m_CharaIdList and m_EffectId before the coroutine fades to black and hands those values to a
 * result screen. A timeout callback raises a flag that each coroutine checks after its request,
 * and the nextScene callbacks set in Start chain the result screens back to the top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GachaController : MonoBehaviour {
	private GachaTopScreen m_GachaTop;
	public GachaTopScreen gachaTop { get { return m_GachaTop; } }
	private GachaConfirmDialog m_ConfirmDialog;
	public GachaConfirmDialog confirmDialog { get { return m_ConfirmDialog; } }
	private GachaCoinErrorDialog m_CoinErrorDialog;
	public GachaCoinErrorDialog coinErrorDialog { get { return m_CoinErrorDialog; } }
	private GachaGetScreen m_GachaGet;
	/// <summary>
	/// Added to the same GameObject as m_GachaGet, so both result components live on the "GachaGet"
	/// object.
	/// </summary>
	private GachaGet11Screen m_GachaGet11;
	private GachaGetSeed m_GachaGetSeed;
	private HeaderUserStatusSetter m_Header;
	/// <summary>
	/// Result of the latest draw, written by the setcharaId callbacks during the request and read
	/// once the request coroutine returns; single draws fill m_CardId and eleven-draws fill
	/// m_CharaIdList, and both fill m_EffectId.
	/// </summary>
	private int m_CardId;
	public int cardId { get { return m_CardId; } }
	private List<int> m_CharaIdList;
	public List<int> charaIdList { get { return m_CharaIdList; } }
	private int m_EffectId;
	public int effectId { get { return m_EffectId; } }
	/// <summary>
	/// Set only by onGachaTimeout, the timeout callback passed with every play request.
	/// </summary>
	private bool m_IsTimeout = false;
	public bool isTimeout { get { return m_IsTimeout; } }


	/// <summary>
	/// The FindChild paths must match the scene hierarchy, because .gameObject on a missing child
	/// throws; only the top screen and the confirm dialog get a back reference to this controller.
	/// </summary>
	void Awake() {
		Transform trans = transform.FindChild("GachaGachaTopSD.psd");
		m_GachaTop = trans.FindChild("GachaTop").gameObject.AddComponent<GachaTopScreen>();
		m_ConfirmDialog = trans.FindChild("GachaConfirmDialog").gameObject.AddComponent<GachaConfirmDialog>();
		m_CoinErrorDialog = trans.FindChild("GachaCoinErrorDialog").gameObject.AddComponent<GachaCoinErrorDialog>();

		m_GachaGet = transform.FindChild("GachaGachaGetSD.psd/GachaGet").gameObject.AddComponent<GachaGetScreen>();
		m_GachaGet11 = m_GachaGet.gameObject.AddComponent<GachaGet11Screen>();
		m_GachaGetSeed = transform.FindChild("GachaGachaGetSeedSD.psd/GachaGetSeed").gameObject.AddComponent<GachaGetSeed>();

		m_Header = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();

		m_GachaTop.gachaController = this;

		m_ConfirmDialog.gachaController = this;
	}


	// Use this for initialization
	IEnumerator Start () {
		// Each download runs as its own coroutine and is polled once per frame until its
		// completion check passes, so atlases finish before LWF data, and both finish before audio
		// setup.
		AtlasResolutionManager atlasManager = AtlasResolutionManager.findComponent();
		StartCoroutine(atlasManager.loadDLCAtlas());
		while(!atlasManager.checkDowloadCompleted()) {
			yield return 0;
		}

		LWFDLCLoader lwfDLC = LWFDLCLoader.findComponent();
		StartCoroutine(lwfDLC.loadDLCLWF());
		while(!lwfDLC.checkDowloadCompleted()) {
			yield return 0;
		}		

		AudioPlayer audioPlayer = AudioPlayer.findComponent();
		yield return StartCoroutine(audioPlayer.setup(0, GlobalDefine.Scene.GACHA));

		// ガチャトップ情報リクエスト
		yield return StartCoroutine(WebAPI.instance.requestGachaTop(m_GachaTop.setupScroll));
		
		// If the request raised a dialog that set pushDialogDispose, setup stops here and no
		// screen is shown or hidden.
		if(WebAPI.instance.pushDialogDispose) {
			yield break;
		}	
		// Every dialog and result screen is hidden so that only the top screen is visible.
		m_ConfirmDialog.hideDialog();
		m_CoinErrorDialog.hideDialog();	
		m_GachaGet.hideScreen();
		m_GachaGet11.hideScreen();
		m_GachaGetSeed.hideScreen();
		
		m_GachaTop.showScreen();

		// Single-draw results return straight to the top, while eleven-draw results go to the seed
		// screen first, which then returns to the top.
		m_GachaGet.nextScene = () => {
			m_GachaTop.showScreen();
		};

		m_GachaGet11.nextScene = () => {
			m_GachaGetSeed.showScreen();
		};

		m_GachaGetSeed.nextScene = () => {
			m_GachaTop.showScreen();
		};

		ScreenManager.instance.startEvents(gameObject);
	
		yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);	
		Fade.instance.startFadeIn(Color.black);
		LoadingIcon.instance.hide();
		Tips.instance.hide();
		audioPlayer.playBGMWithFade();
	}


	/// <summary>
	/// Types below 10 are single draws and 10 or more are eleven-draws; for example, type 3 goes to
	/// requestGacha and type 11 goes to requestGacha11.
	/// </summary>
	public void StartGacha(int i_GachaId, int i_GachaType) {
		if(i_GachaType < 10) {
			StartCoroutine(requestGacha(i_GachaId, i_GachaType));
		}
		else {
			StartCoroutine(requestGacha11(i_GachaId, i_GachaType));
		}
	}


	private IEnumerator requestGacha(int i_GachaId, int i_GachaType) {
		// Each case passes the setcharaId overload that matches its response type; a type outside
		// 1 to 4 sends no request.
		switch(i_GachaType) {
		case 1:
			yield return StartCoroutine(WebAPI.instance.requestGachaPlay(i_GachaId, setcharaId, null, onGachaTimeout));
			break;
		case 2:
			yield return StartCoroutine(WebAPI.instance.requestGachaPlaySeed(i_GachaId, setcharaId, null, onGachaTimeout));
			break;
		case 3:	// チケット(レア以上確定)
			yield return StartCoroutine(WebAPI.instance.requestGachaPlayTicketR(i_GachaId, setcharaId, null, onGachaTimeout));
			break;
		case 4:	// チケット(レア以上確定)+たね
			yield return StartCoroutine(WebAPI.instance.requestGachaPlayTicketRSeed(i_GachaId, setcharaId, null, onGachaTimeout));
			break;
		}

		if(WebAPI.instance.pushDialogDispose) {
			yield break;
		}

		// タイムアウト時はエラーダイアログ表示
		if(isTimeout) {
			showTimeoutDialog();
			yield break;
		}

		// The type tells GachaGetScreen whether to show the seed message, which it does for types
		// 2 and 4.
		m_GachaGet.gachaType = i_GachaType;
		Fade.instance.m_Camera.depth = 31;
		Fade.instance.startFadeOut(Color.black);
		AudioPlayer.findComponent().stopCurrentBGMWithFade();

		// The top screen is swapped for the result screen only after the fade-out finishes, so the
		// swap happens behind black.
		while(!Fade.instance.isFadeEnd) {
			yield return 0;
		}
		m_GachaTop.hideScreen();
		m_GachaGet.showScreen();

		// Coins change with a draw, so the header is refreshed before the result plays.
		m_Header.updateCoin();
		m_GachaGet.startGachaGet(cardId, effectId);
	}


	private IEnumerator requestGacha11(int i_GachaId, int i_GachaType) {
		// Type 11 uses the plain eleven-draw request; any other type routed here, such as 12, uses
		// the seed variant.
		if(i_GachaType == 11) {
			yield return StartCoroutine(WebAPI.instance.requestGachaPlay11(i_GachaId, setcharaIdList, null, onGachaTimeout));
		}
		else {
			yield return StartCoroutine(WebAPI.instance.requestGachaPlay11Seed(i_GachaId, setcharaIdList, null, onGachaTimeout));
		}

		if(WebAPI.instance.pushDialogDispose) {
			yield break;
		}

		// タイムアウト時はエラーダイアログ表示
		if(isTimeout) {
			showTimeoutDialog();
			yield break;
		}

		// The same list instance goes to both the eleven-draw screen and the seed screen, which
		// nextScene shows afterwards.
		m_GachaGet11.charaIdList = m_CharaIdList;
		m_GachaGetSeed.charaIdList = m_CharaIdList;
		m_GachaGetSeed.gachaType = i_GachaType;
		Fade.instance.m_Camera.depth = 31;
		Fade.instance.startFadeOut(Color.black);
		AudioPlayer.findComponent().stopCurrentBGMWithFade();

		while(!Fade.instance.isFadeEnd) {
			yield return 0;
		}
		m_GachaTop.hideScreen();
		m_GachaGet11.showScreen();

		m_Header.updateCoin();
		m_GachaGet11.startGachaGet(effectId);
	}
	

	private void showGachaTop() {
		m_ConfirmDialog.hideDialog();
		m_CoinErrorDialog.hideDialog();	
		m_GachaGet.hideScreen();
		m_GachaTop.showScreen();
	}


	/// <summary>
	/// Card draws take card_entity_id, while the seed overloads take seed_entity_id into the same
	/// m_CardId field.
	/// </summary>
	private void setcharaId(GachaPlayAPI.Response i_Response) {
		m_CardId = i_Response.card.card_entity_id;
		m_EffectId = i_Response.effect_id;
	}


	private void setcharaId(GachaPlaySeedAPI.Response i_Response) {
		m_CardId = i_Response.seed.seed_entity_id;
		m_EffectId = i_Response.effect_id;
	}


	private void setcharaId(GachaPlayTicketRAPI.Response i_Response) {
		m_CardId = i_Response.card.card_entity_id;
		m_EffectId = i_Response.effect_id;
	}


	private void setcharaId(GachaPlayTicketRSeedAPI.Response i_Response) {
		m_CardId = i_Response.seed.seed_entity_id;
		m_EffectId = i_Response.effect_id;
	}


	/// <summary>
	/// Copies chara_Ids into a new list, so a list already handed to a screen is not changed by a
	/// later draw.
	/// </summary>
	private void setcharaIdList(GachaPlay11API.Response i_Response) {
		m_CharaIdList = new List<int>();
		foreach(var card in i_Response.chara_Ids) {
			m_CharaIdList.Add(card);
		}
		m_EffectId = i_Response.effect_id;
	}


	private void setcharaIdList(GachaPlay11SeedAPI.Response i_Response) {
		m_CharaIdList = new List<int>();
		foreach(var card in i_Response.chara_Ids) {
			m_CharaIdList.Add(card);
		}
		m_EffectId = i_Response.effect_id;
	}


	// ガチャタイムアウト判定
	private void onGachaTimeout() {
		m_IsTimeout = true;
	}


	/// <summary>
	/// タイムアウト時はエラーダイアログ表示
	/// </summary>
	private void showTimeoutDialog() {
		// EventDelegate.Set replaces any earlier OK handler, and this handler reloads the gacha
		// scene before hiding the dialog.
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.SetTextFromDefine("MSG_GACHA_TIMEOUT");
		EventDelegate.Set(dialog.buttonOk.onClick, () => {
			moveToGachaScene();
			dialog.HideDialog();
		});
		dialog.ShowDialogOk();
	}


	/// <summary>
	/// ガチャトップへ遷移
	/// </summary>
	private void moveToGachaScene() {
		// Reloads the gacha scene itself, which runs Start again from the beginning.
		ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.GACHA);
	}
}
