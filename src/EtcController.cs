/*
 * Builds the Etc area at scene start. Awake attaches a screen component to each of five scene
 * objects found by name. The Start coroutine then loads resolution-specific atlases, sets up
 * audio, loads the profile character icon, sets up four screens, hides all but the top screen and
 * starts screen events. Only after a fixed wait does it fade in from black, hide the loading icon
 * and tips, and start the BGM.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// その他画面を管理するクラス
/// </summary>
public class EtcController : MonoBehaviour {
		
	//スクリーン、トップ、プロフィール、設定、シリアルコード入力、友達招待を管理する
	private EtcTopScreen m_TopScreen;
	private EtcProfileScreen m_ProfileScreen;
	private EtcSettingScreen m_SettingScreen;
	private EtcInputSerialScreen m_InputSerialScreen;
	private EtcInviteFriendsScreen m_InviteFriendsScreen;

	private void Awake()
	{
		// Each named object must exist in the scene, because the result of Find is used without a
		// null check.
		m_ProfileScreen = GameObject.Find ("EtcProfileSD.psd").AddComponent <EtcProfileScreen>();
		m_SettingScreen = GameObject.Find ("EtcSettingSD.psd").AddComponent <EtcSettingScreen>();
		m_InputSerialScreen = GameObject.Find ("EtcInputSerialCodeSD.psd").AddComponent <EtcInputSerialScreen>();
		m_InviteFriendsScreen = GameObject.Find ("EtcInviteFriendsSD.psd").AddComponent <EtcInviteFriendsScreen>();
		m_TopScreen = GameObject.Find ("EtcTopSD.psd").AddComponent <EtcTopScreen>();
	}

	// Use this for initialization
	private IEnumerator Start () {

		//ScreenResolutionによるResource読み込み
		AtlasResolutionManager atlasManager = AtlasResolutionManager.findComponent ();
		StartCoroutine(atlasManager.loadDLCAtlas ());
		// The atlas load runs as its own coroutine, so this loop checks once per frame and lets no
		// later setup start until the download reports completion.
		while (!atlasManager.checkDowloadCompleted ()) {
			yield return 0;
		}

		AudioPlayer audioPlayer = AudioPlayer.findComponent ();
		yield return StartCoroutine(audioPlayer.setup(0, GlobalDefine.Scene.ETC));

		Fade fade = calvonor.SingletonMono<Fade>.instance;

		yield return StartCoroutine(m_ProfileScreen.playerProfile.showCharaIcon());

		m_TopScreen.setUp();
		m_SettingScreen.setUp();
		m_InputSerialScreen.setUp();
		m_InviteFriendsScreen.setup();

		// Every sub-screen is hidden and only the top screen is shown, which makes the top screen
		// the view the user first sees.
		m_ProfileScreen.hideScreen ();
		m_SettingScreen.hideScreen ();
		m_InputSerialScreen.hideScreen ();
		m_InviteFriendsScreen.hideScreen ();

		m_TopScreen.showScreen ();

		calvonor.SingletonMono<ScreenManager>.instance.startEvents (this.gameObject);

		// The fade-in, the hiding of the loading icon and tips, and the BGM start all wait
		// SCREEN_FADE_WAIT_TIME seconds after events start.
		yield return new WaitForSeconds (GlobalDefine.SCREEN_FADE_WAIT_TIME);

		fade.startFadeIn (Color.black, null);
		calvonor.SingletonMono<LoadingIcon>.instance.hide ();
		calvonor.SingletonMono<Tips>.instance.hide ();
		audioPlayer.playBGMWithFade (true, 0.5f);
	}
}
