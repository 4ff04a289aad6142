/*
 * Runs the tutorial scene from asset loading to the farm. Start waits for the downloadable
 * animations, audio and atlases, saves tutorial settings, then shows name entry or starts the
 * tutorial according to the CREATE progress bit. The tutorial plays the first movie, the gacha top
 * and get screens, and the last movie in turn; each step is triggered by the previous one's
 * callback, and the last reports progress to the server before loading the farm.
 */
using UnityEngine;
using System.Collections;
using calvonor;

public class TutorialController : MonoBehaviour {
	
	public LWFTutorial m_First;
	public LWFTutorial m_Gacha;
	public LWFTutorial m_Last;
	
	private TutorialInputDialog m_InputDialog;
	
	private AudioPlayer m_AudioPlayer;
	
	public TutorialGachaTopScreen m_GachaTopScreen;
	public GachaGetScreen m_GachaGetScreen;
	
	private int m_CardId;
	
	public int cardId { get{ return m_CardId; } set{ m_CardId = value; } }
	
	private GameObject m_FixedMenu;
	
	/// <summary>
	/// Components are added at runtime to objects found by name, so these paths must exist in the
	/// scene; the gacha top screen gets this controller as its back reference.
	/// </summary>
	private void Awake() {
		
		m_InputDialog = GameObject.Find( "TitleInputPlayerNameSD.psd" ).AddComponent<TutorialInputDialog>();
		
		m_GachaGetScreen = transform.FindChild( "GachaGachaGetSD.psd/GachaGet" ).gameObject.AddComponent<GachaGetScreen>();
		
		m_GachaTopScreen = GameObject.Find( "TutorialGachaTopSD.psd" ).AddComponent<TutorialGachaTopScreen>();
		m_GachaTopScreen.controller = this;
		
		m_FixedMenu = GameObject.Find( "FixedMenu" );
	}
	
	/// <summary>
	/// Each download coroutine is started and then polled once per frame until its completion check
	/// passes, so nothing below runs before the assets are present.
	/// </summary>
	private IEnumerator Start() {
		SingletonMono<Fade>.instance.show( 1.0f, true );
		
		LWFDLCLoader lwfDLC = LWFDLCLoader.findComponent();
		StartCoroutine( lwfDLC.loadDLCLWF() );
		while( !lwfDLC.checkDowloadCompleted() ) {
			yield return 0;
		}
		
		m_AudioPlayer = AudioPlayer.findComponent();
		yield return StartCoroutine( m_AudioPlayer.setup( 0, GlobalDefine.Scene.TUTORIAL ) );
		
		AtlasResolutionManager atlasManager = GameObject.Find( "AtlasManager" ).GetComponent<AtlasResolutionManager>();
		
		StartCoroutine( atlasManager.loadDLCAtlas() );
		
		while( !atlasManager.checkDowloadCompleted() ) {
			yield return 0;
		}
		
		SingletonMono<SaveManager>.instance.setTutorialSetting();
		
		SingletonMono<SaveManager>.instance.save();
		
		ServerData serverData = SingletonMono<ServerData>.instance;
		
		// With the CREATE bit clear the player has no name yet and the name dialog is shown; with
		// it set the dialog is hidden and the tutorial starts at once.
		if( ( serverData.userData.tutorialProgress & (int)Tutorial.State.CREATE ) == 0 ) {
			SingletonMono<Fade>.instance.startFadeIn(
				Color.black,
				null
			);
			m_InputDialog.showInputName();
		} else {
			m_InputDialog.hideAllDialog();
			
			startTutorial();
		}
		
		m_GachaTopScreen.hideScreen();
		m_GachaGetScreen.hideScreen();
		
		activeFixedMenu( false );
		
		SingletonMono<LoadingIcon>.instance.hide();
		
		SingletonMono<Tips>.instance.hide();
	}
	
	public void startTutorial() {
		StartCoroutine( runTutorial() );
	}
	
	/// <summary>
	/// Both icon and pose bundles for the card are downloaded before load() sets up the movies.
	/// </summary>
	private IEnumerator runTutorial() {
		ServerData serverData = SingletonMono<ServerData>.instance;
		
		// The tutorial card is the first entry of the user's card list, which must not be empty
		// here.
		cardId = serverData.userCardData.cardList[ 0 ].cardId;
		
		yield return StartCoroutine(
			SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(
				cardId,
				AssetBundleManager.ImageType.Icon,
				typeof( GameObject )
			)
		);
		
		yield return StartCoroutine(
			SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(
				cardId,
				AssetBundleManager.ImageType.Pose,
				typeof( GameObject )
			)
		);
		
		yield return StartCoroutine( load() );
		
		yield return new WaitForSeconds( 0.1f );
		
		SingletonMono<Fade>.instance.hide();
		
		m_AudioPlayer.playBGMWithFade( true, 0.5f );
	}
	
	private IEnumerator connectWithMoveToFarm() {
		TutorialProgressTutorialAPI.Request request = new TutorialProgressTutorialAPI.Request();
		
		yield return StartCoroutine(
			SingletonMono<WebAPI>.instance.requestTutorialProgressTutorial(
				request,
				null
			)
		);
		
		// The farm scene loads only when WebAPI does not report pushDialogDispose.
		if( !SingletonMono<WebAPI>.instance.pushDialogDispose ) {
			SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(
				GlobalDefine.Scene.FARM,
				(int)GlobalDefine.CameraDepth.LWF_1_AFTER,
				false
			);
		}
	}
	
	/// <summary>
	/// Waits for the pose bundle, then prepares the first and last movies and starts the first.
	/// </summary>
	private IEnumerator load() {
		AssetBundleRef assetBundleRef = SingletonMono<AssetBundleManager>.instance.getAssetBundleFromPoolForCard(
			m_CardId,
			AssetBundleManager.ImageType.Pose
		);
		
		// Polls every frame until the pooled bundle exists and reports isDone.
		while(
			assetBundleRef == null
			||
			assetBundleRef.isDone == false
		) {
			yield return 0;
		}
		
		// The first movie's end opens the gacha screen and the last movie's end sends progress and
		// leaves for the farm, so the two callbacks chain the tutorial steps.
		m_First.setLWF( "01010" );
		m_First.finishCallBack = () => {
			StartCoroutine( moveToGachaScreen() );
		};
		m_First.transform.localPosition = new Vector3( 0.0f, 0.0f, 400.0f );
		
		m_Last.setLWF( "01030" );
		m_Last.finishCallBack = () => {
			StartCoroutine( connectWithMoveToFarm() );
		};
		
		m_First.startMovie();
		
		SingletonMono<Fade>.instance.startFadeIn(
			Color.black,
			null
		);
	}
	
	/// <summary>
	/// The gacha button stays disabled until the movie reaches its wait point, so it cannot be
	/// pressed mid-animation.
	/// </summary>
	private IEnumerator moveToGachaScreen() {
		m_Gacha.setLWF( "Gacha", "Gacha" );
		m_Gacha.waitCallBack = () => {
			m_GachaTopScreen.activateGachaButton( true );
		};
		m_Gacha.startMovie();
		
		m_GachaTopScreen.activateGachaButton( false );
		
		yield return new WaitForSeconds( 0.1f );
		
		m_First.gameObject.SetActive( false );
		
		m_GachaTopScreen.cardId = cardId;
		m_GachaTopScreen.showScreen();
		
		// The last movie is started only when the gacha result screen moves on, which hides the
		// fixed menu again.
		m_GachaGetScreen.nextScene = () => {
			m_Last.startMovie();
			
			m_AudioPlayer.playBGMWithFade( true, 0.5f );
			
			activeFixedMenu( false );
			
			PartytrackUtil.sendEvent( PartytrackUtil.eEvent.TUTORIAL_GACHA );
		};
	}
	
	/// <summary>
	/// Start turns the fixed menu off, the gacha top screen turns it on, and the gacha result
	/// screen's next step turns it off again.
	/// </summary>
	public void activeFixedMenu( bool value ) {
		m_FixedMenu.SetActive( value );
	}
}
