/*
 * Runs the home top screen. Awake finds the next screens, badge labels and buttons, and binds each
 * button to a move method. Each move method hides this screen, the speech window and the banner,
 * sets the target's preScreen and shows the target. showScreen refreshes the three badge counts
 * and restores the speech window and banner. Start hooks the web view so that opening it hides
 * this screen and closing it shows the screen again.
 */
using UnityEngine;
using System.Collections;

public class HomeTopScreen : ScreenBase
{
	private GreetSetter m_GreetSetter;
	private CharaImageChanger m_CharaImageChanger;
	private HomeMissionListScreen m_MissionScreen;
	private HomeGiftListScreen m_GiftScreen;
	private HomeInformationScreen m_InfoScreen;
	private HomeRankingScreen m_RankingScreen;
	private HomeTapDialogShow m_TapDialogShow;
	private FooterMenu m_Footer; public FooterMenu footer { get { return m_Footer; } }
	private HomeWordsWindow m_WordsWindow;

	private UILabel m_InfoUnreadNum;
	private UILabel m_PresentBoxNum;
	private UILabel m_MissionClearNum;
	
	private CommonWebView m_CommonWebView;
	
	private UIButton m_LobiRankingButton;
	private UIButton m_LobiChatButton;
	
	private HomeBannerController m_HomeBanner;
	
	//--------------------------------------
	
	protected override void Awake()
	{
		base.Awake();

		// 画面の取得
		m_CharaImageChanger = GameObject.Find("CharaPose").AddComponent<CharaImageChanger>();

		const string HOME_TOP = "HomeTop";

		Transform homeTop = transform.Find(HOME_TOP);

		// ホーム時のタップスクリプト追加
		m_TapDialogShow = transform.Find ( HOME_TOP + "/CharaPose" ).gameObject.AddComponent<HomeTapDialogShow>();

		// 情報取得
		m_InfoUnreadNum = homeTop.Find ( "InfoAlertIcon/AlertIconMark/InfoNum" ).GetComponent<UILabel> ();
		m_PresentBoxNum = homeTop.Find ( "GiftAlertIcon/AlertIconMark/GiftNum" ).GetComponent<UILabel> ();
		// Each label sits two levels below its alert icon, which updateLabel shows or hides.
		m_MissionClearNum = homeTop.Find ( "MissionAlertIcon/AlertIconMark/MissionNum" ).GetComponent<UILabel> ();

		// 次の画面の取得
		m_MissionScreen = GameObject.Find("HomeMissionListSD.psd").GetComponent<HomeMissionListScreen> ();
		m_GiftScreen = GameObject.Find("HomeGiftListSD.psd").GetComponent<HomeGiftListScreen> ();
		m_InfoScreen = GameObject.Find("HomeInformationListSD.psd").GetComponent<HomeInformationScreen> ();
		m_RankingScreen = GameObject.Find("HomeRankingSD.psd").GetComponent<HomeRankingScreen> ();

		// ボタン情報取得
		UIButton missionButton = homeTop.Find ( "Mission" ).GetComponent<UIButton> ();
		UIButton giftButton = homeTop.Find ( "Gift" ).GetComponent<UIButton> ();
		UIButton infoButton = homeTop.Find ( "Info" ).GetComponent<UIButton> ();
		UIButton etcButton = homeTop.Find ( "Menu" ).GetComponent<UIButton> ();
		m_LobiRankingButton = homeTop.Find ( "Ranking" ).GetComponent<UIButton>();
		m_LobiChatButton = homeTop.Find ( "Chat" ).GetComponent<UIButton> ();
		
		m_CommonWebView = GameObject.Find("CommonWebViewSD.psd").GetComponent<CommonWebView>();

		///押下時
		EventDelegate.Set(missionButton.onClick, delegate
		{
			moveToMissionList();
			m_SEPlayer.playTap();
		} );
		EventDelegate.Set(giftButton.onClick, delegate
		{
			moveToGiftList();
			m_SEPlayer.playTap();
		} );		
		EventDelegate.Set(infoButton.onClick, delegate
		{
			moveToInfoList();
			m_SEPlayer.playTap();
		} );
		EventDelegate.Set(etcButton.onClick, delegate
		{
			moveToEtcScene();
			m_SEPlayer.playTap();
		} );
		EventDelegate.Set(m_LobiRankingButton.onClick, delegate{
			moveToRanking();
			m_SEPlayer.playTap();
		} );
		EventDelegate.Set(m_LobiChatButton.onClick, delegate{
			moveToChat();
			m_SEPlayer.playTap();
		} );
				
		//フッター取得
		m_Footer = GameObject.Find ( "CommonFooterMenuSD.psd" ).GetComponent<FooterMenu> ();
		
		//フッターからコンポーネント取得
		m_WordsWindow = m_Footer.transform.Find ("HomeWordsWindow").GetComponent<HomeWordsWindow> ();
		m_HomeBanner = m_Footer.transform.Find ( "HomeBanner" ).GetComponent<HomeBannerController>();
	}

	private void Start()
	{
		m_MissionScreen.preScreen = this;
		
		// Opening the web view hides this screen, and closing it calls showScreen, which refreshes
		// the badges again.
		m_CommonWebView.onOpen = hideScreen;
		m_CommonWebView.onClose = showScreen;
		
		EventDelegate.Set(m_CommonWebView.closeButton.onClick, hideWebView);
	}
	
	private void showWebView(string i_BannerDefine){
		m_SEPlayer.playTap ();

		string address = calvonor.SingletonMono<FixedData>.instance.addressData.findFromDefineName(i_BannerDefine).address;
		
		string banURL = address;
		m_CommonWebView.load(banURL);
		m_CommonWebView.open();
	}
	
	private void hideWebView () 
	{
		m_SEPlayer.playCancel ();
		m_CommonWebView.close();
	}

	public override void showScreen() 
	{
		base.showScreen ();
		//ゲストからの引継ぎでいるかもしれないから表示
		updateBoxNum ();
		updateInfoNum ();
		// Counts only rows the mission list has already built, so it reads 0 until that list has
		// been created.
		updateClearNum ();
		
		// Restores the speech window state that the move methods hid.
		m_TapDialogShow.restore ();
		
		//バナー
		m_HomeBanner.show ();
		
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_HOME");
	}
	
	/// <summary>
	/// 挨拶・キャラ画像セットアップ
	/// </summary>
	public IEnumerator setUp () 
	{
		//キャラクター画像のセットアップ
		yield return StartCoroutine ( m_CharaImageChanger.setUp() );
		
		//挨拶のセットアップ
		m_GreetSetter = m_Footer.transform.Find("HomeWordsWindow/WordsText").gameObject.AddComponent<GreetSetter>();
		// A new GreetSetter is added on each setUp call, after the character image setup has
		// finished.
		yield return StartCoroutine ( m_GreetSetter.setUp () );
	}

	/// <summary>
	/// バナ-表示
	/// </summary>
	public IEnumerator showBanner () 
	{
		//作成して表示
		m_HomeBanner.show ();
		//セットアップ
		yield return StartCoroutine ( m_HomeBanner.setup () );
	}
	
	/// <summary>
	/// バナー非表示
	/// </summary>
	public void disableBanner () 
	{
		///無効化
		m_HomeBanner.disable ();
	}
	
	/// <summary>
	/// Lobiボタン処理
	/// </summary>
	/// <param name="activeCommunity"> カテゴリの false は非表示有効 </param>
	/// <param name="activeRanking"> ランキングの false は非表示有効</param>
	public void enableLobi ( bool activeCommunity , bool activeRanking ) 
	{
		// Each flag sets its button's active state directly, so false hides the button.
		m_LobiChatButton.gameObject.SetActive ( activeCommunity );
		m_LobiRankingButton.gameObject.SetActive ( activeRanking );
	}

	//
	// 情報未読数、プレゼント受取数、ミッション達成数を更新する。
	//


	public void updateInfoNum () 
	{
		int unreadNum = calvonor.SingletonMono<ServerData> .instance.noticeData.unReadNum;
		updateLabel ( m_InfoUnreadNum,unreadNum );
	}

	public void updateBoxNum ()
	{
		int receiveNum =  calvonor.SingletonMono<ServerData> .instance.presentBox.notReceiveNum;
		updateLabel ( m_PresentBoxNum,receiveNum );
	}

	public void updateClearNum ()
	{
		int clearNum =  m_MissionScreen.m_MissionList.clearNum;
		updateLabel ( m_MissionClearNum,clearNum );
	}

	private void updateLabel ( UILabel i_Label , int i_Num ) 
	{
		//値が0の時は、Labelを非表示
		if ( i_Num == 0 ) 
		{
			// Zero hides the whole alert icon, which is the label's grandparent, for example
			// InfoAlertIcon for InfoNum. Any other value shows the icon with the number.
			i_Label.transform.parent.parent.gameObject.SetActive (false);
		} 
		else 
		{
			i_Label.transform.parent.parent.gameObject.SetActive (true);
			i_Label.text = i_Num.ToString ();
		}
	}

	/// <summary>
	/// ギフトボックスへ移動
	/// </summary>
	public void moveToGiftList ()
	{
		// This screen is hidden first, and the target's preScreen is set before its showScreen
		// runs.
		hideScreen ();
		
		// ギフトリストの前の画面をホームに
		m_GiftScreen.preScreen = this;
		// 次の画面表示では吹き出しは無し
		m_WordsWindow.hide ();
		
		//バナー非表示
		m_HomeBanner.hide ();

		m_GiftScreen.showScreen ();
	}

	/// <summary>
	/// ミッションリストへ移動
	/// </summary>
	public void moveToMissionList ()
	{
		hideScreen ();

		//WordBWindow
		m_WordsWindow.hide ();
		//バナー位置
		m_HomeBanner.hide ();

		// preScreen is also set in Start; setting it here again keeps it pointing at this screen.
		m_MissionScreen.preScreen = this;

		m_MissionScreen.showScreen ();
	}

	/// <summary>
	/// お知らせリストへ移動
	/// </summary>
	public void moveToInfoList ()
	{
		hideScreen ();

		m_InfoScreen.preScreen = this;

		//WordBWindow
		m_WordsWindow.hide ();
		
		//バナー位置
		m_HomeBanner.hide ();

		m_InfoScreen.showScreen ();
	}
	
	/// <summary>
	/// ランキングへ移動
	/// </summary>
	public void moveToRanking () 
	{
		hideScreen ();
		
		m_RankingScreen.preScreen = this;
		//WordBWindow
		m_WordsWindow.hide ();
		//バナー位置
		m_HomeBanner.hide ();

		m_RankingScreen.showScreen ();
	}
	
	/// <summary>
	/// チャットへ移動
	/// </summary>
	public void moveToChat () 
	{
		// Hands off to the community bridge without hiding this screen, the speech window or the
		// banner.
		LobiCommunityBridge.officialCommunityHandler ();
	}
	
	/// <summary>
	/// メニュー(⚙)へ移動
	/// </summary>
	public void moveToEtcScene () 
	{
		// 画面遷移先
		calvonor.SingletonMono<ApplicationWrapper> .instance.loadLevelWithFadeOut ( GlobalDefine.Scene.ETC, 
		                                                                           requestEtcTop );
	}
	
	/// <summary>
	/// 遷移時にメニュー画面必要なデータを取得する
	/// </summary>
	/// <returns></returns>
	private IEnumerator requestEtcTop () 
	{
		// Handed to loadLevelWithFadeOut as the request for the ETC scene.
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestEtcTop (null , null));
	}
}
