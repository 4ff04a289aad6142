using UnityEngine;
using System.Collections;

/// <summary>
/// Root of the farm scene, on the object MainScreen/Farm (the footer sends "showFarmTop" there).
/// The farm screens and dialogs are its direct children and reach it through transform.parent.
/// While tutorial bit FARM_C is unset it runs the farm tutorial: plant (FARM_A), harvest
/// (FARM_B), then leave through the footer (FARM_C is sent by the footer).
/// </summary>
public class FarmManager : MonoBehaviour
{
	private FarmTopScreen			m_TopScreen;
	private FarmSeedSelectScreen	m_SeedSelectScreen;
	private FarmPlayHarvestScreen	m_PlayHarvestScreen;
	private FarmRecoveryTopScreen	m_RecoveryTopScreen;
	private FarmConfirmDialog		m_FarmConfirmDialog;
	private SeedStatusDialog		m_SeedStatusDialog;
	private CommonConfirmDialog		m_CommonDialog;
	private FooterMenu				m_Footer;

	// チュートリアル
	private LWFTutorial[]			m_Tutorial;
	private BlockObject				m_TutorialBlock;

	#region アクセサ
	/// <summary>
	/// 農場トップ画面
	/// </summary>
	public FarmTopScreen farmTop
	{
		get { return m_TopScreen; }
	}

	/// <summary>
	/// 種選択画面
	/// </summary>
	public FarmSeedSelectScreen seedSelect
	{
		get { return m_SeedSelectScreen; }
	}

	/// <summary>
	/// 収穫画面
	/// </summary>
	public FarmPlayHarvestScreen playHarvest
	{
		get { return m_PlayHarvestScreen; }
	}

	/// <summary>
	/// 回復ハウス画面
	/// </summary>
	public FarmRecoveryTopScreen recoveryTop
	{
		get { return m_RecoveryTopScreen; }
	}

	/// <summary>
	/// 農場の汎用確認ダイアログ
	/// </summary>
	public FarmConfirmDialog farmConfirmDialog
	{
		get { return m_FarmConfirmDialog; }
	}

	/// <summary>
	/// 種ステータスダイアログ
	/// </summary>
	public SeedStatusDialog seedStatusDialog
	{
		get { return m_SeedStatusDialog; }
	}

	/// <summary>
	/// 共通確認ダイアログ
	/// </summary>
	public ConfirmDialog commonDialog
	{
		get { return m_CommonDialog.confirmDialog; }
	}

	/// <summary>
	/// 共通の小さい確認ダイアログ
	/// </summary>
	public SmallConfirmDialog smallDialog
	{
		get { return m_CommonDialog.smallConfirmDialog; }
	}
	#endregion

	private void Awake()
	{
		m_CommonDialog = GameObject.Find( "CommonConfirmDialogSD.psd" ).GetComponent<CommonConfirmDialog>();
		// The dialogs come first: the screens' accessors hand them on.
		m_FarmConfirmDialog = transform.FindChild( "FarmConfirmDialogSD.psd" ).gameObject.AddComponent<FarmConfirmDialog>();
		m_SeedStatusDialog = transform.FindChild( "FarmSeedStatusDialogSD.psd" ).gameObject.AddComponent<SeedStatusDialog>();
		m_SeedSelectScreen = transform.FindChild( "FarmSeedSelectSD.psd" ).gameObject.AddComponent<FarmSeedSelectScreen>();
		m_PlayHarvestScreen = transform.FindChild( "FarmPlayHarvestSD.psd" ).gameObject.AddComponent<FarmPlayHarvestScreen>();
		m_RecoveryTopScreen = transform.FindChild( "FarmRecoveryTopSD.psd" ).gameObject.AddComponent<FarmRecoveryTopScreen>();
		m_TopScreen = transform.FindChild( "FarmTopSD.psd" ).gameObject.AddComponent<FarmTopScreen>();

		// The harvest effect leaves the harvest screen through its farm root when it finishes.
		FarmHarvestEffect harvestEffect = m_PlayHarvestScreen.m_EffectPlayer.m_BackGroundEffect as FarmHarvestEffect;
		if( harvestEffect != null )
		{
			harvestEffect.m_FarmRoot = this;
		}
	}

	private IEnumerator Start()
	{
		Fade fade = calvonor.SingletonMono<Fade>.instance;

		// DLCが取れているかチェック
		AtlasResolutionManager atlasManager = AtlasResolutionManager.findComponent();
		StartCoroutine( atlasManager.loadDLCAtlas() );
		while( !atlasManager.checkDowloadCompleted() )
		{
			yield return 0;
		}

		// LWFの設定
		LWFDLCLoader lwfDLC = LWFDLCLoader.findComponent();
		StartCoroutine( lwfDLC.loadDLCLWF() );
		while( !lwfDLC.checkDowloadCompleted() )
		{
			yield return 0;
		}

		AudioPlayer audioPlayer = AudioPlayer.findComponent();
		yield return StartCoroutine( audioPlayer.setup( 0, GlobalDefine.Scene.FARM ) );

		// The fields are built from ServerData.userGrowthData here.
		m_TopScreen.initialize();
		m_SeedSelectScreen.initialize();
		m_PlayHarvestScreen.initialize();
		m_RecoveryTopScreen.initialize();

		m_Footer = m_TopScreen.footer;

		//チュートリアル用オブジェクト初期化
		GameObject tutorialRoot = GameObject.Find( "Tutorial" );
		if( ( calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & (int)Tutorial.State.FARM_C ) == 0 )
		{
			startTutorial( tutorialRoot );
		}
		else
		{
			Destroy( tutorialRoot );
		}

		m_SeedSelectScreen.hideScreen();
		m_PlayHarvestScreen.hideScreen();
		m_RecoveryTopScreen.hideScreen();
		m_TopScreen.showScreen();
		calvonor.SingletonMono<ScreenManager>.instance.startEvents( this.gameObject );

		// フッター関連の表示
		m_Footer.updateFarmIcon();

		audioPlayer.playBGMWithFade( true, 0.5f );

		yield return new WaitForSeconds( GlobalDefine.SCREEN_FADE_WAIT_TIME );
		fade.startFadeIn( Color.black, null );
		calvonor.SingletonMono<LoadingIcon>.instance.hide();
		calvonor.SingletonMono<Tips>.instance.hide();
	}

	/// <summary>
	/// 農場ボタンから来た場合なのでTopを見せる
	/// </summary>
	private void showFarmTop()
	{
		m_SeedStatusDialog.close();
		m_SeedSelectScreen.hideScreen();
		m_RecoveryTopScreen.charaListScreen.hideScreen();
		m_RecoveryTopScreen.hideScreen();
		m_TopScreen.showScreen();
	}

	#region チュートリアル
	/// <summary>
	/// The step to start follows the bits: FARM_A unset plants, FARM_B unset harvests, otherwise
	/// only leaving for the character scene is left.
	/// </summary>
	private void startTutorial( GameObject i_TutorialRoot )
	{
		int progress = calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress;
		BlockObject[] blocks = m_TopScreen.farmAreaController.blocks;

		// Every input but the guided one is disabled; each waitCallBack turns on what its step needs.
		m_Footer.setTutorialSprite( GlobalDefine.Scene.FARM );
		m_Footer.setColliderEnabled( false );
		m_TopScreen.startTutorial();
		m_SeedSelectScreen.startTutorial();
		m_FarmConfirmDialog.startTutorial();

		m_Tutorial = new LWFTutorial[4];
		for( int i = 0; i < m_Tutorial.Length; i++ )
		{
			m_Tutorial[i] = i_TutorialRoot.transform.FindChild( i.ToString() ).GetComponent<LWFTutorial>();
		}

		// 畑をタップ
		m_Tutorial[0].setLWF( "02010" );
		m_Tutorial[0].waitCallBack = () => {
			m_TutorialBlock.m_Button.setColliderEnaibled( true );
			EventDelegate.Add( m_TutorialBlock.m_Button.onClick, waitTouchBlock );
		};

		// 種を選んで植える
		m_Tutorial[1].setLWF( "02020" );
		m_Tutorial[1].waitCallBack = () => {
			m_FarmConfirmDialog.buttonYes.setColliderEnaibled( true );
		};

		// 収穫
		m_Tutorial[2].setLWF( "02030" );
		m_Tutorial[2].waitCallBack = () => {
			m_TutorialBlock.m_Button.setColliderEnaibled( true );
			m_TutorialBlock.setTutorialCollider( true );
			m_PlayHarvestScreen.endAction = waitHarvestEnd;
		};

		// キャラ画面へ
		m_Tutorial[3].setLWF( "02040" );
		m_Tutorial[3].waitCallBack = () => {
			m_Footer.setColliderEnabled( false // ホーム
			                           , false // クエスト
			                           , true  // キャラ
			                           , false // ガチャ
			                           , false // ショップ
			                           , false // 農場
			                           );
		};

		if( ( progress & (int)Tutorial.State.FARM_A ) == 0 )
		{
			// The first usable empty field is planted.
			m_TutorialBlock = findBlock( blocks, false );
			m_TutorialBlock.isTutorial = true;
			m_Tutorial[0].startMovie();
		}
		else if( ( progress & (int)Tutorial.State.FARM_B ) == 0 )
		{
			// The field planted in the first step is harvested.
			m_TutorialBlock = findBlock( blocks, true );
			m_TutorialBlock.isTutorial = true;
			StartCoroutine( waitHarvestReady() );
		}
		else
		{
			m_Tutorial[3].startMovie();
		}
	}

	/// <summary>
	/// Returns the first purchased field that is planted (or empty); the first field if none is.
	/// </summary>
	private BlockObject findBlock( BlockObject[] i_Blocks, bool i_IsPlanted )
	{
		foreach( BlockObject block in i_Blocks )
		{
			GrowthData seed = block.seedStatus;
			if( seed.isPurchased && ( seed.growthLv != 0 ) == i_IsPlanted )
			{
				return block;
			}
		}
		return i_Blocks[0];
	}

	private void waitTouchBlock()
	{
		EventDelegate.Remove( m_TutorialBlock.m_Button.onClick, waitTouchBlock );
		m_TutorialBlock.m_Button.setColliderEnaibled( false );
		m_Tutorial[0].stopMovie();
		m_Tutorial[1].startMovie();
		StartCoroutine( waitPlant() );
	}

	/// <summary>
	/// The block reports FARM_A to the server after planting, then the seed list closes.
	/// </summary>
	private IEnumerator waitPlant()
	{
		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
		while( ( serverData.userData.tutorialProgress & (int)Tutorial.State.FARM_A ) == 0
			|| m_SeedSelectScreen.gameObject.activeSelf )
		{
			yield return 0;
		}
		m_FarmConfirmDialog.buttonYes.setColliderEnaibled( false );
		m_Tutorial[1].stopMovie();
		yield return StartCoroutine( waitHarvestReady() );
	}

	/// <summary>
	/// 収穫できるまで待つ
	/// </summary>
	private IEnumerator waitHarvestReady()
	{
		while( m_TutorialBlock.seedStatus.growthLv != 5 )
		{
			yield return 0;
		}
		m_Tutorial[2].startMovie();
	}

	/// <summary>
	/// 収穫画面から戻ったら、キャラ画面への案内
	/// </summary>
	private void waitHarvestEnd()
	{
		m_PlayHarvestScreen.endAction = null;
		m_TutorialBlock.isTutorial = false;
		m_Tutorial[2].stopMovie();
		m_Tutorial[3].startMovie();
	}
	#endregion
}
