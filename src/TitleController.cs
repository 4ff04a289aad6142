/*
 * Runs the title scene's startup sequence. Awake attaches the top screen, terms-of-use dialog and
 * support-menu controller components, and Start is a coroutine that covers the screen with a fade
 * and makes the DNS host and title-top requests, stopping if either sets pushDialogDispose. It
 * then sets up title audio and, when save loading failed, shows an error dialog and waits for OK.
 * Next it shows either the title screen or the terms dialog depending on the stored agreement,
 * initializes the menu and fades in. It may show the Tapjoy placement, and ends by setting up and
 * restoring the store.
 */
using System.Collections;
using UnityEngine;

public class TitleController : MonoBehaviour
{

	private TitleTopScreen m_TitleTopScreen = null;

	public TitleMenuController menuController { get { return m_MenuController; } }
	private TitleMenuController m_MenuController = null;

	private TitleUsePolicyConfirmDialog m_UsePolicyConfirmDialog = null;

	private void Awake()
	{
		GameObject titleScreen = GameObject.Find("TitleTopSD.psd");
		m_TitleTopScreen = titleScreen.AddComponent<TitleTopScreen>();

		GameObject usePolicyConfirm = transform.Find("TitleUsePolicyConfirmSD.psd").gameObject;
		m_UsePolicyConfirmDialog = usePolicyConfirm.AddComponent<TitleUsePolicyConfirmDialog>();

		GameObject masterMenu = transform.Find("TitleSupportMenuSD.psd").gameObject;
		m_MenuController = masterMenu.AddComponent<TitleMenuController>();
	}

	private IEnumerator Start()
	{
		Fade fade = calvonor.SingletonMono<Fade>.instance;
		LoadingIcon loadIcon = calvonor.SingletonMono<LoadingIcon>.instance;
		fade.depth = 31.0f;
		fade.show( 1.0f, true );

		//通信に失敗したらAPIを撃つ前に
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestDnsHost(null));
		// The DNS host request comes first and must succeed before the title-top request is made.
		if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
			yield break;
		//APIを撃つ(TitleTop)
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestTitleTop(null));
		if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
			yield break;

		yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);

		//SE初期化
		AudioPlayer audioPlayer = AudioPlayer.findComponent();
		yield return StartCoroutine(audioPlayer.setup(
			0,
			GlobalDefine.Scene.TITLE
			));


		//引き継ぎかダウンロードに失敗した場合ユーザー情報を新規作成する
		var onClick = true;
		if (!calvonor.SingletonMono<SaveManager>.instance.loadSuccess)
		{
			//フラグをFalse
			onClick = false;
			var errorCode = 1000001;

			//ダイアログ登場
			Dialog dialog = calvonor.SingletonMono<Dialog>.instance;
			dialog.smallConfirm.SetTextFromDefine("MSG_CONNECT_ERROR_MESSAGE");
			// Puts the error code into the message's "[%1]" placeholder.
			dialog.smallConfirm.labelText.text = dialog.smallConfirm.labelText.text.Replace("[%1]", errorCode.ToString());

			// The handler sets the captured onClick local, which the loop below polls once per
			// frame.
			EventDelegate.Set(dialog.smallConfirm.buttonOk.onClick, () =>
			{
				//ダイアログ閉じる
				dialog.smallConfirm.HideDialog();
				//音再生
				CommonSEPlayer.findComponent().playYes();
				//フラグTrue
				onClick = true;
			});
			dialog.smallConfirm.ShowDialogOk();

			loadIcon.hide();

		}

		//ボタンが押される
		while (!onClick)
		{
			yield return 0;
		}

		//利用規約の確認
		bool isUsePolicyAgree = calvonor.SingletonMono<SaveManager>.instance.localUserData.isUsePolicyAgree;
		// With a stored agreement the title screen is shown; otherwise the terms dialog covers it.
		if( isUsePolicyAgree )
		{
			m_UsePolicyConfirmDialog.hide();
			m_TitleTopScreen.showScreen();
		}
		else
		{
			//利用規約ダイアログ表示
			m_UsePolicyConfirmDialog.show();
			m_TitleTopScreen.hideScreen();
		}
		// Gives each menu dialog its controller reference, which their button handlers need.
		menuController.initialize();

		GameObject.Find( "FixedMenu" ).SetActive( false );

		yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);

		// Set before the fade, and set back to false below when Tapjoy is disabled in the config.
		calvonor.SingletonMono<TapjoyController>.instance.isCollider = true;
		fade.startFadeIn( Color.black, null );
		loadIcon.hide();
		calvonor.SingletonMono<Tips>.instance.hide();

		if( calvonor.SingletonMono<ServerData>.instance.configData.isEnableTapJoy == true )
		{
			// The placement is shown only after the fade-in has finished.
			while( fade.isFadeEnd == false )
				yield return 0;

			//インセンティブ配置位置
			StartCoroutine( calvonor.SingletonMono<TapjoyController>.instance.show( TapjoyConfig.TITLE_PLACEMENT_NAME ) );
		}
		else
		{
			calvonor.SingletonMono<TapjoyController>.instance.isCollider = false;
		}

		while( fade.isFadeEnd == false )
			yield return 0;

		// Store setup waits for the fade to end, and restore runs after setup completes.
		yield return StartCoroutine( setupStore() );
	}

	private IEnumerator setupStore()
	{
		Store store = calvonor.SingletonMono<Store>.instance;
		yield return StartCoroutine( store.setup() );
		yield return StartCoroutine( store.restore() );
	}

}
