/*
 * Drives the battle map screen. Awake finds shared UI objects and attaches the area select, stage
 * select and sally confirm components. The Start coroutine then loads the atlas, BGM, world map 1
 * and deck card icons, and picks one of three tutorial paths from bits 64 and 128 of
 * tutorialProgress. In the full tutorial, three LWFTutorial movies are chained: each movie's
 * waitCallBack re-enables one button and registers a click handler that removes itself, stops that
 * movie and starts the next. Start ends by queuing newly scheduled areas in save data, scrolling
 * to the last played area and fading in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// バトルマップ画面を制御するクラス.
/// </summary>
public class BattleMapController : MonoBehaviour
{
	//==============================
	// メンバ変数
	//==============================
	/* Common */
	private CommonGUIController m_CommonRoot;
	/// <summary>
	/// Assigned in Start, not Awake, so commonConfirmDialog and smallConfirmDialog dereference null
	/// if read before Start reaches that assignment.
	/// </summary>
	private CommonConfirmDialog m_CommonDialog;

	/* 管理クラス */
	private BattleMapConfirmSally m_ConfirmSally;
	private BattleMapSelectArea   m_SelectArea;
	private BattleMapSelectStage  m_SelectStage;

	private NewAreaEffectPlayer    m_NewAreaEffectPlayer;
	
	private HeaderUserStatusSetter m_Header;

	/// <summary>
	/// Holds three chained movies in the full tutorial or one END movie in the location tutorial;
	/// it stays null when no tutorial runs.
	/// </summary>
	private LWFTutorial[] m_Tutorial;
	/// <summary>
	/// Five overlay movies placed over target widgets: index 0 over the area icon, 1 to 3 over the
	/// stage item, and 4 at the stamina label.
	/// </summary>
	private LWFTutorial[] m_Parts;
	private FooterMenu m_Footer;
	private UIDragScrollView m_Field;
	private UIButton m_AreaIcon;
	private UIButton m_Area;
	private UIButton m_Start;
	private UILabel m_Stamina;
	/// <summary>
	/// Set true only when bits 64 and 128 are both set; it gates the new-area effect at the end of
	/// Start.
	/// </summary>
	private bool m_IsTutorialEnd;

	public CommonGUIController commonRoot
	{
		get { return m_CommonRoot; }
	}
	public ConfirmDialog commonConfirmDialog
	{
		get{ return m_CommonDialog.confirmDialog; }
	}

	public SmallConfirmDialog smallConfirmDialog
	{
		get{ return m_CommonDialog.smallConfirmDialog; }
	}

	public HeaderUserStatusSetter header
	{
		get{ return m_Header; }
	}
	
	public BattleMapConfirmSally confirmSallyScreen
	{
		get{ return m_ConfirmSally; }
	}
	
	public BattleMapSelectArea areaSelectScreen
	{
		get{ return m_SelectArea; }
	}
	
	public BattleMapSelectStage stageSelectScreen
	{
		get{ return m_SelectStage; }
	}
	
	//==============================
	// 関数
	//==============================
	/** @brief		初期化 */
	void Awake()
	{
		m_IsTutorialEnd = false;

		m_CommonRoot   = GameObject.Find( "Common" ).GetComponent<CommonGUIController>();

		m_Header = GameObject.Find("CommonHeaderMenuSD.psd/HeaderMenu/PlayerProfile").GetComponent<HeaderUserStatusSetter>();

		m_NewAreaEffectPlayer = GameObject.Find("LWF/NewAreaEffect").GetComponent<NewAreaEffectPlayer>();
		
		// AddComponent attaches a new controller to each child, and the getters above return these
		// instances.
		m_ConfirmSally = transform.FindChild("BattleMapConfirmSallySD.psd").gameObject.AddComponent<BattleMapConfirmSally>();
		m_SelectArea   = transform.FindChild("BattleMapSelectAreaSD.psd").gameObject.AddComponent<BattleMapSelectArea>();
		m_SelectStage  = transform.FindChild("BattleMapSelectStageSD.psd").gameObject.AddComponent<BattleMapSelectStage>();
	}
	
	/** @brief		初期化2 */
	IEnumerator Start()
	{
		Fade fade = calvonor.SingletonMono<Fade>.instance;
		Dialog dialog = calvonor.SingletonMono<Dialog>.instance;
		m_CommonDialog = dialog.commonDialog;

		// DLC解像度切替
		var atlasManager = AtlasResolutionManager.findComponent();
		// The atlas download runs as its own coroutine, and Start polls checkDowloadCompleted once
		// per frame rather than yielding on that coroutine.
		StartCoroutine( atlasManager.loadDLCAtlas() );
		while( !atlasManager.checkDowloadCompleted() ) yield return 0;

		// BGM再生設定
		var audioPlayer = AudioPlayer.findComponent();
		yield return StartCoroutine( audioPlayer.setup( 0, GlobalDefine.Scene.BATTLE ) );
		
		// Sub-screens are initialized before the world map image is loaded into
		// m_SelectArea.mapImage and the map is built for world id 1.
		m_SelectArea.initialize();
		m_SelectStage.initialize();
		m_ConfirmSally.initialize();

		// マップ画面データロード
		yield return StartCoroutine(m_SelectArea.mapImage.loadWorldMapImage(1));
		m_SelectArea.createWorldMapFromId(1);

		// Card icon downloads are started here but not awaited, so Start continues immediately.
		loadMyDeckData();

		// Looked up once for all three branches: the tutorial branches read children from it, and
		// the last branch destroys it.
		var tutorialRoot = GameObject.Find("Tutorial");
		//チュートリアル終了通知が未送信
		if((calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & 64) == 0){
			//始めからチュートリアルなら、進行度最初状態にセット
			calvonor.SingletonMono<SaveManager>.instance.questPlayData.lastPlayWorldId = 1;
			calvonor.SingletonMono<SaveManager>.instance.questPlayData.lastPlayAreaId = 1;
			calvonor.SingletonMono<SaveManager>.instance.questPlayData.lastPlayStageId = 1;

			// If any of these Find paths is missing, Find returns null and the following
			// GetComponent call throws.
			m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
			m_Field = m_SelectArea.mapImage.GetComponent<UIDragScrollView>();
			m_AreaIcon = m_SelectArea.transform.Find("SelectArea/Area/Area001/AreaIcon/AreaIconBattleField").GetComponent<UIButton>();
			m_Area = m_SelectStage.stageList.transform.Find("area1-1/0001/SelectStageItemBg").GetComponent<UIButton>();
			m_Start = m_ConfirmSally.confirmSallyWindow.startBattleButton;
			m_Stamina = m_Header.transform.Find("PlayerStaminaNum").GetComponent<UILabel>();
			// Every interactive element is disabled first. Each one is re-enabled only by the
			// waitCallBack of the movie that points at it.
			m_AreaIcon.GetComponent<UIDragScrollView>().enabled = false;
			m_Footer.setTutorialSprite(GlobalDefine.Scene.BATTLE);
			m_Footer.setColliderEnabled(false);
			m_Field.enabled = false;
			m_AreaIcon.enabled = false;
			m_Area.enabled = false;
			m_Start.setColliderEnaibled(false);
			m_SelectArea.startTutorial();
			m_SelectStage.startTutorial();
			m_ConfirmSally.confirmSallyWindow.startTutorial();

			// Movies are found by child name: "0" to "2" for the main steps and "Parts_0" to
			// "Parts_4" for the overlays.
			m_Tutorial = new LWFTutorial[3];
			for(int i=0; i<m_Tutorial.Length; ++i)
				m_Tutorial[i] = tutorialRoot.transform.FindChild( i.ToString() ).GetComponent<LWFTutorial>();

			m_Parts = new LWFTutorial[5];
			for(int i=0; i<m_Parts.Length; ++i)
				m_Parts[i] = tutorialRoot.transform.FindChild( "Parts_" + i ).GetComponent<LWFTutorial>();

			m_Tutorial[0].setLWF("04010");
			m_Parts[0].setLWF("Arrow02", "Arrow");
			// Converts the area icon's world position into this controller's local space, which is
			// the space repositionMoveToLwf takes its x and y in.
			m_Tutorial[0].attentionCallBack01 = () => {
				Vector3 localPos = transform.InverseTransformPoint( m_AreaIcon.transform.position );
				m_Parts[0].repositionMoveToLwf( localPos.x, localPos.y );
				m_Parts[0].startMovie();
				Debug.Log( "m_Parts[0].startMovie()" );
			};
			// At movie 0's wait point, the icon becomes clickable and waitTouchAreaIcon is
			// registered; because that handler removes itself, the step advances once.
			m_Tutorial[0].waitCallBack = () => {
				m_AreaIcon.enabled = true;
				EventDelegate.Add( m_AreaIcon.onClick, waitTouchAreaIcon );
			};

			m_Tutorial[1].setLWF("04020");
			m_Parts[1].setLWF("Look02", "Look");
			// Movie 1 drives four cues. Cues 01 and 02 show look markers over the stage item, 03
			// shows an arrow there, and 04 shows an arrow at stamina. Cue 03 has no off-callback;
			// waitTouchArea stops overlay 3 instead.
			m_Tutorial[1].attentionCallBack01 = () => {
				Vector3 localPos = transform.InverseTransformPoint( m_Area.transform.position );
				m_Parts[1].repositionMoveToLwf( localPos.x, localPos.y );
				m_Parts[1].startMovie();
			};
			m_Tutorial[1].attentionOffCallBack01 = () => {
				m_Parts[1].stopMovie();
			};
			m_Parts[2].setLWF("Look03", "Look");
			m_Tutorial[1].attentionCallBack02 = () => {
				Vector3 localPos = transform.InverseTransformPoint( m_Area.transform.position );
				m_Parts[2].repositionMoveToLwf( localPos.x, localPos.y );
				m_Parts[2].startMovie();
			};
			m_Tutorial[1].attentionOffCallBack02 = () => {
				m_Parts[2].stopMovie();
			};
			m_Parts[3].setLWF("Arrow02", "Arrow");
			m_Tutorial[1].attentionCallBack03 = () => {
				Vector3 localPos = transform.InverseTransformPoint( m_Area.transform.position );
				m_Parts[3].repositionMoveToLwf( localPos.x, localPos.y );
				m_Parts[3].startMovie();
			};
			m_Parts[4].setLWF("Arrow03", "Arrow");
			m_Tutorial[1].attentionCallBack04 = () => {
				Vector3 localPos = transform.InverseTransformPoint( m_Stamina.transform.position );
				// Moves x left by half the label's printed width; for example, a label printed 60
				// units wide shifts the arrow 30 units left.
				localPos.x -= m_Stamina.printedSize.x / 2.0f;
				m_Parts[4].repositionMoveToLwf( localPos.x, localPos.y );
				m_Parts[4].startMovie();
			};
			m_Tutorial[1].attentionOffCallBack04 = () => {
				m_Parts[4].stopMovie();
			};

			m_Tutorial[1].waitCallBack = () => {
				m_Area.enabled = true;
				EventDelegate.Add( m_Area.onClick, waitTouchArea );
			};

			// The last movie only re-enables the start button's collider, and no click handler is
			// added for it.
			m_Tutorial[2].setLWF("04030");
			m_Tutorial[2].waitCallBack = () => {
				m_Start.setColliderEnaibled(true);
			};

			// Only movie 0 starts here; movies 1 and 2 are started from the click handlers.
			m_Tutorial[0].startMovie();
		}
		//戦闘のチュートリアルは終了、locationチュートリアルを見てなかったら見せる
		else if((calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & 128) == 0){
			// Runs when bit 64 is set and bit 128 is clear. It locks the footer, field, area icon
			// and the icon's own drag view, then plays only the END movie.
			m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
			m_Field = m_SelectArea.mapImage.GetComponent<UIDragScrollView>();
			m_AreaIcon = m_SelectArea.transform.Find("SelectArea/Area/Area001/AreaIcon/AreaIconBattleField").GetComponent<UIButton>();
			var scroll = m_AreaIcon.GetComponent<UIDragScrollView>();
			m_Footer.setTutorialSprite(GlobalDefine.Scene.BATTLE);
			m_Footer.setColliderEnabled(false);
			m_Field.enabled = false;
			m_AreaIcon.enabled = false;
			scroll.enabled = false;
			m_SelectArea.startTutorial();

			m_Tutorial = new LWFTutorial[1];
			m_Tutorial[0] = tutorialRoot.transform.FindChild( "END" ).GetComponent<LWFTutorial>();
			m_Tutorial[0].setLWF("06010");
			// When the END movie finishes, requestTutorialEnd sends the request and then reverses
			// these locks.
			m_Tutorial[0].finishCallBack = () => {
				StartCoroutine(requestTutorialEnd(tutorialRoot, scroll));
			};
			m_Tutorial[0].startMovie();
		}else{
			//チュートリアル終了後となる
			m_IsTutorialEnd = true;
			// Reached only when both bits are set, so there is no tutorial and its root object is
			// removed.
			GameObject.Destroy(tutorialRoot);
		}

		// The screen opens on area select in every branch, with the other two sub-screens hidden.
		m_SelectStage.hideScreen();
		m_ConfirmSally.hideScreen();
		m_SelectArea.showScreen();

		// 新マップ開放演出用
		QuestPlayData playData = calvonor.SingletonMono<SaveManager>.instance.questPlayData;
		var scheduleList = calvonor.SingletonMono<ServerData>.instance.areaScheduleData.list;
		// A null list is replaced by an empty one before the loop reads it.
		if( playData.oldEventIdList == null ){
			playData.oldEventIdList = new List<int>();
		}

		// First-seen schedule ids are recorded, their areaId is queued and isDoneEffect is
		// cleared. For example, with schedules 5 and 6 and id 5 already stored, only 6 is added.
		for( int i = 0; i < scheduleList.Count; i++ ) {

			// エリアIDが登録されているものは何もしない
			if( playData.oldEventIdList.Contains( scheduleList[ i ].areaAcheduleId ) ) continue;
			playData.oldEventIdList.Add( scheduleList[ i ].areaAcheduleId );
			playData.newAreaIdList.Add( scheduleList[ i ].areaId );
			playData.isDoneEffect = false;
		}
		// Saved now, so the recorded ids are stored whether or not the effect plays below.
		calvonor.SingletonMono<SaveManager>.instance.save();
		 
		// 最後に遊んだエリアへ移動
		yield return StartCoroutine(moveToTargetArea(playData.lastPlayAreaId));

		calvonor.SingletonMono<ScreenManager>.instance.startEvents( this.gameObject );
		audioPlayer.playBGMWithFade( true, 0.5f );

		// 新マップ開放演出
		if( !playData.isDoneEffect && m_IsTutorialEnd)
		{
			// Queued areas are hidden before the fade-in, whose completion callback,
			// playNewAreaEffect, starts the effect.
			List<int> newAreaIdList = playData.newAreaIdList;
			foreach (int newAreaId in newAreaIdList){
				m_NewAreaEffectPlayer.hideTargetArea(newAreaId);
			}

			// フェードインをはじめから存在させないといけないので、ここで時間稼ぎ
			yield return new WaitForSeconds( GlobalDefine.SCREEN_FADE_WAIT_TIME );

			fade.startFadeIn( Color.black, playNewAreaEffect );
			calvonor.SingletonMono<LoadingIcon>.instance.hide();
			calvonor.SingletonMono<Tips>.instance.hide();
		}
		else
		{
			// フェードインをはじめから存在させないといけないので、ここで時間稼ぎ
			yield return new WaitForSeconds( GlobalDefine.SCREEN_FADE_WAIT_TIME );
			
			fade.startFadeIn( Color.black, null );
			calvonor.SingletonMono<LoadingIcon>.instance.hide();
			calvonor.SingletonMono<Tips>.instance.hide();
		}
	}

	/// <summary>
	/// Resets the view to area select by hiding stage select and sally confirm first.
	/// </summary>
	private void showBattleMapTop()
	{
		stageSelectScreen.hideScreen();
		confirmSallyScreen.hideScreen();
		areaSelectScreen.showScreen();
	}
	
	/// <summary>
	/// Waits on the tutorial-end request, passing a null callback. It then stops the END movie,
	/// undoes each lock from the location branch, refreshes the home icon and destroys the tutorial
	/// root. The unlock steps run without checking the request's outcome.
	/// </summary>
	private IEnumerator requestTutorialEnd(GameObject tutorialRoot, UIDragScrollView scroll)
	{
		var req = new TutorialProgressEndAPI.Request();
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestTutorialProgressEnd(req, null));

		m_Tutorial[0].stopMovie();
		m_Footer.setColliderEnabled(true);
		m_Footer.clearTutorialSprite(GlobalDefine.Scene.BATTLE);
		m_Field.enabled = true;
		m_AreaIcon.enabled = true;
		scroll.enabled = true;
		m_Footer.updateHomeIcon();
		GameObject.Destroy(tutorialRoot);
	}

	/// <summary>
	/// Starts the effect without waiting for it and sets isDoneEffect immediately; this method does
	/// not call save.
	/// </summary>
	public void playNewAreaEffect()
	{
		StartCoroutine( m_NewAreaEffectPlayer.playEffect() );
		var save = calvonor.SingletonMono<SaveManager>.instance;
		save.questPlayData.isDoneEffect = true;
	}

	/// <summary>
	/// Builds a three-digit path, so areaId 7 gives "SelectArea/Area/Area007/AreaIcon", and returns
	/// at once if no object matches. The target is the icon's local position plus its parent's,
	/// raised 50 units, and it is passed to moveToTargetPos with 0.1.
	/// </summary>
	public IEnumerator moveToTargetArea( int areaId ) 
	{
		string areaObjPath = "SelectArea/Area/Area" + areaId.ToString("000") + "/AreaIcon";
		Transform target = areaSelectScreen.transform.FindChild( areaObjPath );
		if( target == null ) yield break;
		Vector3 targetPos = target.localPosition + target.parent.localPosition + Vector3.up * 50.0f;
		yield return StartCoroutine(areaSelectScreen.moveToTargetPos(targetPos, 0.1f));
	}

	private void showStageList()
	{
		// Opens the stage list for the last played area stored in save data.
		areaSelectScreen.showStageSelectScreen( calvonor.SingletonMono<SaveManager>.instance.questPlayData.lastPlayAreaId );
	}

	private void showComfirmSally()
	{
		// Opens sally confirmation for the last played stage stored in save data.
		stageSelectScreen.showConfirmSallyScreen( calvonor.SingletonMono<SaveManager>.instance.questPlayData.lastPlayStageId );
	}

	/// <summary>
	/// Walks every deck slot up to DECK_CARD_MAX, skipping unset slots and card id 0. It starts one
	/// icon download per distinct id, so a card used in two decks is fetched once.
	/// </summary>
	private void loadMyDeckData()
	{
		var deckDataHolder = calvonor.SingletonMono<ServerData>.instance.userDeckData;
		CardData cardData = null;
		List<int> loadedCardIds = new List<int>();

		for( int d = 0 ; d < deckDataHolder.deckList.Count ; d++ ){
			for( int i = 0 ; i < GlobalDefine.DECK_CARD_MAX ; i++ ){

				if( deckDataHolder.deckList[ d ].isNotSetCard( i ) ) continue;
				
				cardData = deckDataHolder.deckList[ d ].getCardData( i );
				int cardId = cardData.cardId;

				if( cardId == 0 ) continue;
				if( !loadedCardIds.Contains( cardId ) ) {
					StartCoroutine( downloadAndCachAssetBundle( cardData.cardId ) );
					loadedCardIds.Add( cardId );
				}
			}
		}
	}

	private IEnumerator downloadAndCachAssetBundle( int i_CardId ) 
	{	
		// Id 0 ends immediately; any other id waits on the asset manager's icon download for that
		// card.
		if (i_CardId == 0){
			yield break;
		}
		yield return StartCoroutine(
			calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard( i_CardId, AssetBundleManager.ImageType.Icon, typeof(GameObject) )
		);
	}

	/// <summary>
	/// Click handler for step one: it unregisters itself, stops movie 0 and arrow 0, then starts
	/// movie 1.
	/// </summary>
	private void waitTouchAreaIcon()
	{
		EventDelegate.Remove( m_AreaIcon.onClick, waitTouchAreaIcon );
		m_Tutorial[0].stopMovie();
		m_Parts[0].stopMovie();
		m_Tutorial[1].startMovie();
	}

	/// <summary>
	/// Click handler for step two: it unregisters itself, stops movie 1 and overlay 3, then starts
	/// movie 2.
	/// </summary>
	private void waitTouchArea()
	{
		EventDelegate.Remove( m_Area.onClick, waitTouchArea );
		m_Tutorial[1].stopMovie();
		m_Parts[3].stopMovie();
		m_Tutorial[2].startMovie();
	}
}
