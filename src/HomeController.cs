/*
 * Runs the home scene's startup. Awake attaches the screen and dialog components to named
 * children, and Start then runs as a coroutine. It waits for the atlas download and audio setup,
 * reads the server config, and sets up the top screen, lists and banner. It then shows only the
 * top screen, grants unsent weekly ranking rewards and requests the login bonus before it starts
 * screen events, fades in, starts the BGM and may show a Tapjoy placement. If a reward or bonus
 * request sets pushDialogDispose, Start ends at that point, so the fade-in and everything after it
 * never run.
 */
using UnityEngine;
using System.Collections;

public class HomeController : MonoBehaviour
{
	private HomeTopScreen m_TopScreen;
	private HomeMissionListScreen m_MissionScreen;
	private HomeGiftListScreen m_GiftScreen;
	private HomeInformationScreen m_InfoScreen;
	private HomeRankingScreen m_RankingScreen;
	private RankingRewardDialog m_RankingRewardDialog;

	private void Awake()
	{
		m_MissionScreen = transform.FindChild( "HomeMissionListSD.psd" ).gameObject.AddComponent<HomeMissionListScreen>();
		m_GiftScreen = transform.FindChild( "HomeGiftListSD.psd" ).gameObject.AddComponent<HomeGiftListScreen>();
		m_InfoScreen = transform.FindChild( "HomeInformationListSD.psd" ).gameObject.AddComponent<HomeInformationScreen>();
		m_RankingScreen = transform.FindChild( "HomeRankingSD.psd" ).gameObject.AddComponent<HomeRankingScreen>();
		m_TopScreen = transform.FindChild( "HomeTopSD.psd" ).gameObject.AddComponent<HomeTopScreen>();
		m_RankingRewardDialog = transform.FindChild( "HomeRankingRewardDialogSD.psd" ).gameObject.AddComponent<RankingRewardDialog>();
	}

	private IEnumerator Start()
	{
		// DLCが取れているかチェック
		AtlasResolutionManager atlasManager = AtlasResolutionManager.findComponent();
		// The download runs as its own coroutine, and completion is polled once per frame instead
		// of yielding on it directly.
		StartCoroutine( atlasManager.loadDLCAtlas() );
		while( !atlasManager.checkDowloadCompleted() )
		{
			yield return 0;
		}

		AudioPlayer audioPlayer = AudioPlayer.findComponent();
		yield return StartCoroutine( audioPlayer.setup( 0, GlobalDefine.Scene.HOME ) );

		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;

		bool enableLobiCommunity = serverData.configData.isEnableLobi;
		bool enableLobiRanking = serverData.configData.isEnableLobiRanking;

		// The Lobi flags come from server config; enableLobiRanking also gates the reward step
		// below.
		m_TopScreen.enableLobi( enableLobiCommunity, enableLobiRanking );

		// フェードインアニメーション再生
		Fade fade = calvonor.SingletonMono<Fade>.instance;

		// おしらせ取得は無いので、ホームTopセットアップだけ
		yield return StartCoroutine( m_TopScreen.setUp() );
		m_RankingScreen.setup();
		m_InfoScreen.list.createList();
		m_MissionScreen.m_MissionList.createList();

		// バナーは、プレゼント取得リクエストするので、bannerDataを読み込んだあとに行う
		if( serverData.configData.isEnableBanner )
		{
			// Either banner branch finishes before the screens are hidden and shown below.
			yield return StartCoroutine( m_TopScreen.showBanner() );
		}
		else
		{
			m_TopScreen.disableBanner();
		}

		// The other screens are hidden so the top screen is the only one visible when the fade-in
		// starts.
		m_MissionScreen.hideScreen();
		m_GiftScreen.hideScreen();
		m_InfoScreen.hideScreen();
		m_RankingScreen.hideScreen();
		m_TopScreen.showScreen();

		if( enableLobiRanking )
		{
			yield return StartCoroutine( giveRankingRewards() );
		}

		// 初回ログインボーナス取得
		if( !serverData.userData.isReceivedLoginBonus )
		{
			// The bonus is requested only once the ranking rewards, if any, have been processed.
			yield return StartCoroutine( calvonor.SingletonMono<WebAPI>.instance.requestHomeLoginBonus( null ) );
			if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose )
			{
				// Ending here skips the screen events, the fade-in, the loading icon hide, the BGM
				// and Tapjoy.
				yield break;
			}
		}

		calvonor.SingletonMono<ScreenManager>.instance.startEvents( this.gameObject );

		yield return new WaitForSeconds( GlobalDefine.SCREEN_FADE_WAIT_TIME );

		// The fade-in starts only after the SCREEN_FADE_WAIT_TIME delay above.
		fade.startFadeIn( Color.black, null );
		// The collider flag is set before the Tapjoy decision and cleared in the else branch when
		// Tapjoy is disabled.
		calvonor.SingletonMono<TapjoyController>.instance.isCollider = true;

		// フッター関連の表示
		m_TopScreen.footer.updateHomeIcon();

		calvonor.SingletonMono<LoadingIcon>.instance.hide();
		calvonor.SingletonMono<Tips>.instance.hide();

		// AudioPlayer.instanceの代わり
		audioPlayer.playBGMWithFade( true, 0.5f );

		if( calvonor.SingletonMono<ServerData>.instance.configData.isEnableTapJoy )
		{
			// The placement is shown only after the fade has finished.
			while( !fade.isFadeEnd )
			{
				yield return 0;
			}
			StartCoroutine( calvonor.SingletonMono<TapjoyController>.instance.show( TapjoyConfig.HOME_PLACEMENT_NAME, null, null, null, null ) );
		}
		else
		{
			calvonor.SingletonMono<TapjoyController>.instance.isCollider = false;
		}
	}

	/**
	* ホーム遷移ボタンからホームに遷移してきた場合なのでTopを見せる
	*/
	private void showHomeTop()
	{
		m_MissionScreen.hideScreen();
		m_GiftScreen.hideScreen();
		m_InfoScreen.hideScreen();
		m_RankingScreen.hideScreen();
		m_TopScreen.showScreen();
	}

	//現リーグで受け取っていないものを受け取る
	private IEnumerator giveRankingRewards()
	{
		RankingData rankingData = calvonor.SingletonMono<ServerData>.instance.rankingData;
		// One Lobi request is made per unsent week, one after another; a pushDialogDispose stops
		// the loop, so the later weeks are left unrequested.
		for( int i = 0; i < rankingData.unsentRankingWeeklies.Length; i++ )
		{
			// requestRankingWeeklyIncentive is passed as the callback that receives each week's
			// ranking result.
			yield return StartCoroutine( calvonor.SingletonMono<Lobi>.instance.getRankingLastWeek(
				rankingData.unsentRankingWeeklies[ i ].ToString(),
				requestRankingWeeklyIncentive,
				false
			) );
			if( calvonor.SingletonMono<Lobi>.instance.pushDialogDispose )
			{
				yield break;
			}
		}
		yield break;
	}

	private IEnumerator requestRankingWeeklyIncentive( Kayac.Lobi.Data.RankingResponceData data )
	{
		// No reward is requested when the rank or the score is empty or the score is "0".
		if( string.IsNullOrEmpty( data.result.self_order.rank ) )
		{
			yield break;
		}
		if( string.IsNullOrEmpty( data.result.self_order.score ) )
		{
			yield break;
		}
		if( data.result.self_order.score == "0" )
		{
			yield break;
		}

		RankingWeeklyIncentiveAPI.Request req = new RankingWeeklyIncentiveAPI.Request();
		// The rank and ranking id are parsed as integers, so non-numeric strings throw a
		// FormatException.
		req.ranking = int.Parse( data.result.self_order.rank );
		int rankingId = int.Parse( data.result.ranking.id );

		string unit = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName( "RANKING_RANK_UNIT" ).message;

		// The labels are filled before the request, for example rank "3" plus the unit text, so
		// the dialog is ready when showRankingReward opens it.
		m_RankingRewardDialog.lastWeekRankNumLabel.text = data.result.self_order.rank + unit;
		m_RankingRewardDialog.lastWeekPoingNumLabel.text = data.result.self_order.display_score;

		yield return StartCoroutine( calvonor.SingletonMono<WebAPI>.instance.requestRankingWeeklyIncentive( rankingId, req, showRankingReward ) );
		if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose )
		{
			yield break;
		}

		yield break;
	}

	private void showRankingReward( RankingWeeklyIncentiveAPI.Response response )
	{
		// The dialog opens only when the response carries at least one incentive.
		if( response.incentives == null )
		{
			return;
		}
		if( response.incentives.Length == 0 )
		{
			return;
		}
		m_RankingRewardDialog.showReward( response.incentives, null );
	}
}
