/*
 * A Unity list row for one battle stage: it shows the stage name, stamina cost, sortie
 * restriction, clear and achievement marks, the enemy leader's icon, and a plate tinted by that
 * leader's colour. The calls must come in order: initialize() caches child objects and wires the
 * button, then setData() fills the row and sets m_Initialized, and only after that does
 * updateStageState() (also run from OnEnable) apply clear state and stamina. A tap either opens
 * the sortie confirmation, reports a stamina-cap error, or offers stamina recovery by item or gems
 * through the small confirm dialog shared via BattleMapController. Recovery runs as coroutines
 * that call the web API, animate the header stamina bar and redraw the stage list. A shortage of
 * gems opens a cloned dialog that can load the shop scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageListItem : MonoBehaviour {

	/// <summary>
	/// Normal plate tints, chosen by the enemy leader's card colour in setPlateNormalColor; BLUE
	/// and WHITE leaders reuse the BLACK entry.
	/// </summary>
	private static readonly Color32 YELLOW_PLATE_NORMAL_COLOR	= new Color32( 151, 135,  31, 255 );
	private static readonly Color32 GREEN_PLATE_NORMAL_COLOR	= new Color32(   9, 155,  36, 255 );
	private static readonly Color32 RED_PLATE_NORMAL_COLOR		= new Color32( 149,  16,  10, 255 );
	private static readonly Color32 BLACK_PLATE_NORMAL_COLOR	= new Color32(  77,  65, 137, 255 );
	
	/// <summary>
	/// Brighter tints swapped in by setPlatePressdColor while the button is held, with the same
	/// colour-to-entry mapping as the normal set.
	/// </summary>
	private static readonly Color32 YELLOW_PLATE_PRESSED_COLOR	= new Color32( 255, 235, 101, 255 );
	private static readonly Color32 GREEN_PLATE_PRESSED_COLOR	= new Color32(  75, 255, 109, 255 );
	private static readonly Color32 RED_PLATE_PRESSED_COLOR		= new Color32( 242,  96,  89, 255 );
	private static readonly Color32 BLACK_PLATE_PRESSED_COLOR	= new Color32( 153, 135, 245, 255 );

	/// <summary>
	/// Red tint that unselectableButton puts on both cost labels when current stamina is below the
	/// stage cost.
	/// </summary>
	private static readonly Color32 STAMINA_NOT_ENOUGH_COLOR		= new Color32(255,  68,  68, 255 );
	
	
	/*------------------------------------
		メンバ変数
	 ------------------------------------*/
	private BattleMapController			m_Root;
	private StageListItemButton			m_Button;				// CLASS : 領域ボタンコンポーネント
	private UILabel						m_StageName;			// UILABEL : ステージ名表示
	private UILabel						m_StaminaCost;			// UILABEL : スタミナコスト表示
	private UILabel						m_StaminaCostNum;		// UILABEL : スタミナコスト（数値部分）
	private UILabel						m_SallyRestriction;		// UILABEL : 出撃制限表示
	private GameObject					m_Unselectable;			// GAMEOBJECT : 選択不可表示
	private GameObject					m_ClearIcon;			// GAMEOBJECT : ステージクリアしているか
	private GameObject					m_ClearMarkRoot;		// GAMEBJECT : ステージクリア状態コンテナ
	private GameObject					m_ClearMark1;			// GAMEOBJECT : ステージクリア状態	1個目
	private GameObject					m_ClearMark2;			// GAMEOBJECT : ステージクリア状態	2個目
	private GameObject					m_ClearMark3;			// GAMEOBJECT : ステージクリア状態	3個目
	private GameObject					m_VegemedalIcon;		// GAMEOBJECT : 達成アイコン
	private GameObject					m_NewMark;				// GAMEOBJECT : 新規アイコン
	private UISprite					m_ClassColorPlate;		// UISPRITE : プレート
	private UISprite					m_EnemyIcon;			// UISPRITE : 敵アイコン
	private CardImageLoader				m_EnemyIconLoader;		// CLASS : 敵アイコンローダー
	/// <summary>
	/// Passed to the clear-data lookup and to showConfirmSallyScreen.
	/// </summary>
	private int							m_StageId;				// INT : ステージID
	/// <summary>
	/// Compared with current stamina in updateStageState and with the stamina cap in
	/// moveToConfirmSally.
	/// </summary>
	private int							m_StageCost;			// INT : ステージ全体のスタミナコスト
	/// <summary>
	/// Card whose icon is loaded into m_EnemyIcon each time updateStageState runs on an active row.
	/// </summary>
	private int							m_EnemyLeaderCardId;	// INT : 敵リーダーカードID
	/// <summary>
	/// Card colour value that selects the plate tint; a value with no case in the switches leaves
	/// the plate colour unchanged.
	/// </summary>
	private int							m_EnemyLeaderType;		// INT : 敵リーダーの属性
	/// <summary>
	/// Starts false, set true by selectableButton and false by unselectableButton;
	/// moveToConfirmSally reads it to choose between the recovery dialog and the sortie screen.
	/// </summary>
	private bool						m_IsCostEnough;			// BOOL : 選択可能か？
	/// <summary>
	/// Set true only at the end of setData, so updateStageState does nothing until the row has
	/// stage data.
	/// </summary>
	private bool						m_Initialized;			// BOOL : 初期化したか


	/*------------------------------------ 
		有効化時に呼ぶ(Unity段階)
	 ------------------------------------*/
	private void OnEnable()
	{
		// Runs each time the row becomes active, so clear marks, stamina colouring and the enemy
		// icon are re-applied whenever the row is shown.
		updateStageState();
	}


	/*------------------------------------ 
		初期化
	 ------------------------------------*/
	public void initialize()
	{
		//	キャッシュ
		this.m_Root						= GameObject.Find( "BattleMap" ).GetComponent< BattleMapController >();
		// Each child name must exist under this row: if it does not, FindChild returns null and
		// the following GetComponent or gameObject access throws.
		this.m_StageName				= this.transform.FindChild( "StageName"				).GetComponent< UILabel >();
		this.m_StaminaCost				= this.transform.FindChild( "StaminaCost"			).GetComponent< UILabel >();
		this.m_StaminaCostNum			= this.transform.FindChild( "StaminaCostNum"		).GetComponent< UILabel >();
		this.m_SallyRestriction			= this.transform.FindChild( "SallyRestriction"		).GetComponent< UILabel >();
		this.m_Button					= this.transform.FindChild( "SelectStageItemBg"		).GetComponent< StageListItemButton >();
		this.m_Unselectable				= this.transform.FindChild( "Unselectable"			).gameObject;
		this.m_ClearIcon				= this.transform.FindChild( "ClearIcon"				).gameObject;
		this.m_ClearMarkRoot			= this.transform.FindChild( "ClearMark"				).gameObject;
		this.m_ClearMark1				= this.m_ClearMarkRoot.transform.FindChild( "ClearMark1"	).gameObject;
		this.m_ClearMark2				= this.m_ClearMarkRoot.transform.FindChild( "ClearMark2"	).gameObject;
		this.m_ClearMark3				= this.m_ClearMarkRoot.transform.FindChild( "ClearMark3"	).gameObject;
		this.m_VegemedalIcon			= this.transform.FindChild( "VegemedalIcon"			).gameObject;
		this.m_NewMark					= this.transform.FindChild( "NewIcon"				).gameObject;
		this.m_ClassColorPlate			= this.transform.FindChild( "ClassColorPlate"		).GetComponent< UISprite >();
		this.m_EnemyIcon				= this.transform.FindChild( "EnemyIcon"				).GetComponent< UISprite >();

		//	ローディング絵を最初だけ貼る
		GameObject iconAtlas		= (GameObject)Resources.Load( "Icon" );
		// The placeholder sprite from the Resources "Icon" atlas stays visible until the loader
		// replaces it with the enemy card image.
		this.m_EnemyIcon.atlas		= iconAtlas.GetComponent< UIAtlas >();
		this.m_EnemyIcon.spriteName	= "Icon";
		// The loader is added to the enemy icon's own object, so it drives that sprite.
		this.m_EnemyIconLoader		= m_EnemyIcon.gameObject.AddComponent< CardImageLoader >();

		//	デフォルトのアトラスを保管
		this.m_EnemyIconLoader.m_DefaultAtlas	= this.m_EnemyIcon.atlas;

		//	ドラッグスクロールビュー
		this.m_Button.gameObject.AddComponent< UIDragScrollView >();

		//	コールバック登録
		EventDelegate.Set( this.m_Button.onClick, delegate()
		{
			// A tap runs the same stamina checks as a direct call to moveToConfirmSally, then
			// plays the tap sound.
			this.moveToConfirmSally();
			CommonSEPlayer.findComponent().playTap();
		});
		// The button reports its press state through these callbacks, which swap the plate between
		// its normal and pressed tint.
		this.m_Button.onNormalCallBack	= this.setPlateNormalColor;
		this.m_Button.onPressedCallBack	= this.setPlatePressdColor;
	}


	/*------------------------------------
		ステージの状態を更新
	 ------------------------------------*/
	public void updateStageState()
	{
		// Guards against OnEnable firing before setData has filled the stage id, cost and leader.
		if( !this.m_Initialized )return;

		// checkClearState hides the row and returns false when there is no clear data or the state
		// is unknown; in that case m_IsCostEnough keeps its earlier value.
		if( this.checkClearState() )
		{
			this.selectableButton();
		}

		//	スタミナチェック
		int currentStamina = calvonor.SingletonMono< ServerData >.instance.userData.calcCurrentStamina();
		// This runs after selectableButton so a shortage overrides the white reset. For example,
		// with cost 10 and current stamina 7, 7 < 10 turns both labels red and clears
		// m_IsCostEnough.
		if( currentStamina < this.m_StageCost )
		{
			this.unselectableButton();
		}

		//	敵リーダー
		if( this.gameObject.activeInHierarchy )
		{
			//	敵リーダーテクスチャ読み込み
			StartCoroutine( calvonor.SingletonMono< AssetBundleManager >.instance.downloadAndLoadAssetForCard( this.m_EnemyLeaderCardId, AssetBundleManager.ImageType.Icon, typeof( GameObject ) ) );
			// Runs right after the download coroutine starts and does not wait for it to finish.
			this.m_EnemyIconLoader.loadIconImage( this.m_EnemyLeaderCardId );
		}
	}

	
	/*------------------------------------
		ステージのデータをセット
		・外部から呼ぶ
	 ------------------------------------*/
	public void setData( FixedBattleStageData.Param i_StageData )
	{
		//	ステージ名
		this.m_StageName.text			= i_StageData.stageName;

		//	ステージコスト
		this.m_StageCost				= i_StageData.cost;
		// Only the number goes in this label; the m_StaminaCost label keeps its own text and is
		// only recoloured.
		this.m_StaminaCostNum.text		= this.m_StageCost.ToString();

		//	ステージID
		this.m_StageId					= i_StageData.stageId;

		//	制限ID
		int limitationId				= i_StageData.limitation;
		// A limitation id of 0 means no sortie restriction, so the label is hidden; any other id
		// looks up the restriction's description text.
		if( limitationId == 0 )
		{
			this.m_SallyRestriction.gameObject.SetActive( false );
		}
		else
		{
			FixedStageLimitationData.Param limitation	= calvonor.SingletonMono< FixedData >.instance.stageLimitationData.findFromId( limitationId );
			this.m_SallyRestriction.text				= limitation.description;
		}

		//	ステージの敵リーダー
		FixedEnemyTableData.Param enemyTable	= calvonor.SingletonMono< FixedData >.instance.enemyTableData.findFromTableName( i_StageData.enemyTable ).list[0]; 
		FixedCardData.Param leaderCard			= null;
		// When the card lookup throws a UnityException, the deck name is logged first so the bad
		// table entry can be traced, and the exception is then rethrown.
		try
		{
			leaderCard					= calvonor.SingletonMono< FixedData >.instance.cardData.findFromCardId( enemyTable.cardId[ enemyTable.leaderIndex ] );
		}
		catch( UnityException e )
		{
			Debug.LogError( enemyTable.deckName );
			throw e;
		}
		
		// These two values feed updateStageState's icon load and the plate tint that is applied
		// next.
		this.m_EnemyLeaderCardId		= leaderCard.cardId;
		this.m_EnemyLeaderType			= leaderCard.type;
		
		//	敵リーダーの属性でプレートの色をセット
		this.setPlateNormalColor();

		//	初期化済にする
		this.m_Initialized	= true;
	}
	
	
	/*------------------------------------ 
		選択不可ボタンにする
	 ------------------------------------*/
	public void unselectableButton()
	{
		// Only recolours the cost labels and marks the cost as short; the m_Unselectable overlay
		// is not shown here.
		this.m_StaminaCost.color			= StageListItem.STAMINA_NOT_ENOUGH_COLOR;
		this.m_StaminaCostNum.color			= StageListItem.STAMINA_NOT_ENOUGH_COLOR;
		this.m_IsCostEnough					= false;
	}


	/*------------------------------------ 
		選択可能ボタンにする
	 ------------------------------------*/
	public void selectableButton()
	{
		// Hides the unselectable overlay and restores white cost labels before the stamina check
		// decides on the final colour.
		this.m_Unselectable.SetActive( false );
		this.m_StaminaCost.color			= Color.white;
		this.m_StaminaCostNum.color			= Color.white;
		this.m_IsCostEnough					= true;
	}


	/*------------------------------------
		クリアしているか
	 ------------------------------------*/
	public bool checkClearState()
	{
		// The lookup key is the stage select screen's current world and area plus this stage id;
		// m_Root is only set by initialize, so that must run first.
		ClearStageData		data	= calvonor.SingletonMono< ServerData >.instance.userClearData.findStageData( this.m_Root.stageSelectScreen.worldId, this.m_Root.stageSelectScreen.areaId, this.m_StageId );
		if( data == null )
		{
			this.hide();
			return false;
		}

		switch( data.state )
		{
		// A NEW stage shows only the new mark. A NOT_CLEAR stage shows no marks. A CLEAR stage
		// shows the clear icon, and each of the three marks and the medal follows its own
		// achievement flag.
		case ( int )GlobalDefine.ClearState.NEW:
			this.m_NewMark.SetActive( true );
			this.m_ClearIcon.SetActive( false );
			this.m_ClearMarkRoot.SetActive( false );
			this.m_VegemedalIcon.SetActive( false );
			break;
		case ( int )GlobalDefine.ClearState.NOT_CLEAR:
			this.m_NewMark.SetActive( false );
			this.m_ClearIcon.SetActive( false );
			this.m_ClearMarkRoot.SetActive( false );
			this.m_VegemedalIcon.SetActive( false );
			break;
		case ( int )GlobalDefine.ClearState.CLEAR:
			this.m_NewMark.SetActive( false );
			this.m_ClearIcon.SetActive( true );
			this.m_ClearMarkRoot.SetActive( true );
			this.m_ClearMark1.SetActive( data.isAchievedKillAll );		//	全滅
			this.m_ClearMark2.SetActive( data.isAchievedKillKing );		//	王様破壊
			this.m_ClearMark3.SetActive( data.isAchievedCapture );		//	捕獲
			this.m_VegemedalIcon.SetActive( data.isAchievedStalemate );	//	気合玉
			break;
		// A state outside the three known values is treated like missing data: the row is hidden
		// and stays unselectable.
		default:
			this.hide();
			return false;
		}

		// If the row was inactive, activating it here can trigger OnEnable and so run
		// updateStageState again before this method returns.
		this.show();

		return true;
	}
	
	
	/*------------------------------------ 
		表示
	 ------------------------------------*/
	public void show()
	{
		this.gameObject.SetActive( true );
	}


	/*------------------------------------ 
		非表示
	 ------------------------------------*/
	public void hide()
	{
		this.gameObject.SetActive( false );
	}


	/*------------------------------------ 
		出撃確認画面に移動
	 ------------------------------------*/
	public void moveToConfirmSally()
	{
		//	設定しているスタミナ上限値以内かチェック
		if( this.m_StageCost > calvonor.SingletonMono< ServerData >.instance.userData.staminaCap )
		{
			this.showStaminaErrorDialog();
		}
		else
		{
			//	スタミナ足りなかったらダイアログ出して終わり
			if( !this.m_IsCostEnough )
			{
				this.showStaminaRecoveryDialog();
				return;
			}

			//	出撃確認画面を出す
			this.m_Root.stageSelectScreen.showConfirmSallyScreen( this.m_StageId );
		}
	}

	
	/*------------------------------------ 
		スタミナが足りない時のポップUP
	 ------------------------------------*/
	public void showStaminaRecoveryDialog()
	{
		//	アイテムの絵柄と名前を取得
		Item0900		item	= gameObject.GetComponent< Item0900 >();
		if( item == null )
		{
			item	= gameObject.AddComponent< Item0900 >();
		}
		FixedItemData.Param		itemData		= item.findItemData();
		
		//	ジェム情報取得
		FixedItemData.Param		gemData			= calvonor.SingletonMono< FixedData >.instance.itemData.findFromItemId( 2, 100 );
		
		//	ダイアログ表示
		this.m_Root.smallConfirmDialog.ShowDialogYesNo();
		
		//	アイテムを持っているか？
		if( item.havingNum > 0 )
		{
			//	アイテム
			this.showStaminaRecoveryDialogImpl( itemData.name, 1, this.recoverStaminaByItem, null );
		}
		else
		{
			//	ジェム
			this.showStaminaRecoveryDialogImpl( gemData.name, GlobalDefine.STAMINA_RECOVER_USE_GEM, this.recoverStaminaByGem, null );
		}
	}
	
	//	その他付加情報
	private void showStaminaRecoveryDialogImpl( string itemName, int useCount, System.Action onYes, System.Action onNo )
	{
		// The text set from the define is overwritten two lines later by the same message with its
		// placeholders filled in.
		this.m_Root.smallConfirmDialog.SetTextFromDefine( "MSG_BATTLE_MAP_NOT_ENOUGH_STAMINA" );
		FixedTextData	textData	= calvonor.SingletonMono< FixedData >.instance.textData;
		string			resultText	= textData.findFromDefineName( "MSG_BATTLE_MAP_NOT_ENOUGH_STAMINA" ).message;
		// "[%1]" becomes the item or gem name and "[%2]" the amount used, for example 1 for the
		// item path.
		resultText					= resultText.Replace( "[%1]", itemName ) ;
		resultText					= resultText.Replace( "[%2]", useCount.ToString() );
		
		this.m_Root.smallConfirmDialog.labelText.text = resultText;
		
		//	コールバック登録
		EventDelegate.Set( this.m_Root.smallConfirmDialog.buttonYes.onClick, delegate()
		{
			if( onYes != null ) onYes();
			CommonSEPlayer.findComponent().playYes();
		});
		// No runs the optional callback, then closes the dialog and plays the cancel sound.
		EventDelegate.Set( this.m_Root.smallConfirmDialog.buttonNo.onClick, delegate()
		{
			if( onNo != null ) onNo();
			this.m_Root.smallConfirmDialog.HideDialog();
			CommonSEPlayer.findComponent().playCancel();
		});
	}
	
	
	/*------------------------------------ 
		出撃できない時のポップUP
	 ------------------------------------*/
	public void showStaminaErrorDialog()
	{
		//	ダイアログ表示
		this.m_Root.smallConfirmDialog.ShowDialogOk();
		// OK only closes the dialog, and no recovery is offered.
		this.m_Root.smallConfirmDialog.SetTextFromDefine( "MSG_BATTLE_MAP_NOT_ENOUGH_STAMINA_CAP" );
		EventDelegate.Set( this.m_Root.smallConfirmDialog.buttonOk.onClick, delegate()
		{
			//	ダイアログを閉じる
			this.m_Root.smallConfirmDialog.HideDialog();
			CommonSEPlayer.findComponent().playYes();
		});
	}

	
	/*------------------------------------ 
		プレートの色を通常させる
	 ------------------------------------*/
	private void setPlateNormalColor()
	{
		// Covers the six card colours; BLUE and WHITE fall back to the BLACK tint.
		switch( this.m_EnemyLeaderType )
		{
		case ( int )GlobalDefine.CardColor.BLACK:
			this.m_ClassColorPlate.color	= StageListItem.BLACK_PLATE_NORMAL_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.BLUE:
			this.m_ClassColorPlate.color	= StageListItem.BLACK_PLATE_NORMAL_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.GREEN:
			this.m_ClassColorPlate.color	= StageListItem.GREEN_PLATE_NORMAL_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.RED:
			this.m_ClassColorPlate.color	= StageListItem.RED_PLATE_NORMAL_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.WHITE:
			this.m_ClassColorPlate.color	= StageListItem.BLACK_PLATE_NORMAL_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.YELLOW:
			this.m_ClassColorPlate.color	= StageListItem.YELLOW_PLATE_NORMAL_COLOR;
			break;
		}
	}

	
	/*------------------------------------ 
		プレートの色を押下させる
	 ------------------------------------*/
	private void setPlatePressdColor()
	{
		switch( this.m_EnemyLeaderType )
		{
		case ( int )GlobalDefine.CardColor.BLACK:
			this.m_ClassColorPlate.color	= StageListItem.BLACK_PLATE_PRESSED_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.BLUE:
			this.m_ClassColorPlate.color	= StageListItem.BLACK_PLATE_PRESSED_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.GREEN:
			this.m_ClassColorPlate.color	= StageListItem.GREEN_PLATE_PRESSED_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.RED:
			this.m_ClassColorPlate.color	= StageListItem.RED_PLATE_PRESSED_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.WHITE:
			this.m_ClassColorPlate.color	= StageListItem.BLACK_PLATE_PRESSED_COLOR;
			break;
		case ( int )GlobalDefine.CardColor.YELLOW:
			this.m_ClassColorPlate.color	= StageListItem.YELLOW_PLATE_PRESSED_COLOR;
			break;
		}
	}


	/*------------------------------------ 
		ジェムでスタミナ回復
	 ------------------------------------*/
	private void recoverStaminaByGem()
	{
		// The coroutine runs on this row, so disabling the row stops the recovery mid-way.
		StartCoroutine( this.recoverStaminaByGemImpl() );
	}


	/*------------------------------------ 
		アイテムでスタミナ回復
	 ------------------------------------*/
	private void recoverStaminaByItem()
	{
		StartCoroutine( this.recoverStaminaByItemImpl() );
	}



	/*------------------------------------ 
		ジェムでスタミナ回復処理
	 ------------------------------------*/
	private IEnumerator recoverStaminaByGemImpl()
	{
		// isCollider is set true while recovery runs. It is cleared on the not-enough-gems path
		// and at the normal end of requestRecoverStamina.
		Fade						fade		= calvonor.SingletonMono< Fade >.instance;
		fade.isCollider							= true;
		ServerData					serverData	= calvonor.SingletonMono< ServerData >.instance;
		int							coin		= serverData.userData.coin;

		//	所持ジェムが足りてるか？
		if( GlobalDefine.STAMINA_RECOVER_USE_GEM > coin )
		{
			// The shortage message appears in a cloned dialog, while the shared recovery dialog is
			// hidden.
			this.showNotEnoughGemDialog();
			fade.isCollider						= false;
			this.m_Root.smallConfirmDialog.HideDialog();
			yield break;
		}
		
		//	スタミナ回復API
		yield return StartCoroutine( this.requestRecoverStamina( RecoveryType.GEM ) );
	}
	
	
	/*------------------------------------ 
		アイテムでスタミナ回復処理
	 ------------------------------------*/
	private IEnumerator recoverStaminaByItemImpl()
	{
		Fade	fade	= calvonor.SingletonMono< Fade >.instance;
		fade.isCollider	= true;

		//	スタミナ回復API
		yield return StartCoroutine( this.requestRecoverStamina( RecoveryType.ITEM ) );
	}


	/*------------------------------------ 
		スタミナ回復処理
	 ------------------------------------*/
	private IEnumerator requestRecoverStamina( RecoveryType type )
	{
		ServerData	serverData		= calvonor.SingletonMono< ServerData	>.instance;
		Fade		fade			= calvonor.SingletonMono< Fade		>.instance;
		fade.isCollider				= true;
		// Current stamina and the cap are read before the request, so the bar animation runs from
		// the old value up to the cap.
		int			currentStamina	= serverData.userData.calcCurrentStamina();
		int			maxStamina		= serverData.userData.staminaCap;
		
		//	スタミナ回復API
		switch( type )
		{
		case RecoveryType.GEM:
			//	リクエスト
			UserRecoveryStaminaAPI.Request			req	= new UserRecoveryStaminaAPI.Request();
			// The request asks for stamina equal to the cap, which means a full refill.
			req.stamina	= serverData.userData.staminaCap;
			yield return StartCoroutine( calvonor.SingletonMono< WebAPI >.instance.requestUserRecoveryStamina( req, null ) );
			break;
		case RecoveryType.ITEM:
			yield return StartCoroutine( calvonor.SingletonMono< WebAPI >.instance.requestUserItemStamina() );
			break;
		}
		
		//	アイテム付与演出等を挟んで中断する必要がある
		if( calvonor.SingletonMono< WebAPI >.instance.pushDialogDispose ) yield break;

		//	所持ジェムの更新
		this.m_Root.header.updateCoin();
		
		//	ダイアログちょっと強引に消して回復アニメを見せる
		this.m_Root.smallConfirmDialog.HideDialog();
		// The header bar animation finishes before the list is redrawn and the fade collider is
		// released.
		yield return StartCoroutine( this.m_Root.header.playStaminaBarAnime( currentStamina, maxStamina ) );

		//	再描画
		this.m_Root.stageSelectScreen.stageList.updateStageList();
		// updateStageList refreshes the rows so m_IsCostEnough reflects the restored stamina; the
		// header's animation flag is then cleared.
		this.m_Root.header.isPlayingBarAnime				= false;

		//	暗転制御
		fade.isCollider			= false;
	}
		

	/*------------------------------------ 
		ジェムが足りないダイアログを表示
	 ------------------------------------*/
	private void showNotEnoughGemDialog()
	{
		//	クローン生成
		GameObject			clone			= ( GameObject )Instantiate( this.m_Root.smallConfirmDialog.gameObject );
		// The clone uses the same parent, scale and local position as the shared dialog, so it
		// appears in the same place.
		clone.transform.parent				= this.m_Root.smallConfirmDialog.transform.parent;
		clone.transform.localScale			= this.m_Root.smallConfirmDialog.transform.localScale;
		clone.transform.localPosition		= this.m_Root.smallConfirmDialog.transform.localPosition;
		SmallConfirmDialog	dialog			= clone.GetComponent< SmallConfirmDialog >();
		// The clone is initialized before use, so its buttons and panel are ready before the text
		// and callbacks are set.
		dialog.initialize();
		
		//	ダイアログ表示
		dialog.ShowDialogYesNoRed();
		dialog.SetTextFromDefine( "MSG_BATTLE_MAP_ERROR_NO_GEM" );
		dialog.panelDialog.gameObject.SetActive( true );
		// Raising the panel depth by one draws the clone above the shared dialog.
		dialog.panelDialog.depth	+= 1;

		//	コールバック登録
		EventDelegate.Set( dialog.buttonYesRed.onClick, delegate()
		{
			//	HIDE
			dialog.HideDialog();
			
			//	ジェム購入画面に飛ぶ
			this.moveToShop();
			CommonSEPlayer.findComponent().playYes();
		});
		EventDelegate.Set( dialog.buttonNoRed.onClick, delegate()
		{
			//	HIDE & DESTROY
			dialog.HideDialog();
			// No destroys the clone because nothing else holds it. Yes only hides it because
			// moveToShop then loads another scene.
			Destroy( dialog.gameObject );
			CommonSEPlayer.findComponent().playCancel();
		});
	}

	
	//	PartyTrackジェム購入ページ誘導通知
	private void moveToShop()
	{
		//	領域IDをセーブデータに保管（復帰時に領域に戻るため）
		SaveManager	save			= calvonor.SingletonMono< SaveManager >.instance;
		// The area id is saved to disk before the scene changes, so the value survives the load.
		save.questPlayData.lastPlayAreaId	= this.m_Root.stageSelectScreen.areaId;
		save.save();
		
		//	PartyTrack
		PartytrackUtil.sendEvent( PartytrackUtil.eEvent.GEM_FROM_STAMINA );
		
		//	メソッド名リストに登録
		calvonor.SingletonMono< ScreenManager >.instance.methodNameList.Add( "showGemShop" );
		
		//	前シーン情報を設定
		List< string >	methodList	= new List< string >();
		// These are recorded as the methods to run when returning to the battle scene, while
		// "showGemShop" is queued for the shop scene.
		methodList.Add( "showStageList" );
		calvonor.SingletonMono< ScreenManager >.instance.setPreScene( GlobalDefine.Scene.BATTLE, methodList );

		//	ロード
		calvonor.SingletonMono< ApplicationWrapper >.instance.loadLevelWithFadeOut( GlobalDefine.Scene.SHOP, this.requestShopTopAPI );
	}
	

	/*------------------------------------ 
		ショップTOP画面API
	 ------------------------------------*/
	private IEnumerator requestShopTopAPI()
	{
		// Passed to loadLevelWithFadeOut as the step that requests shop data during the scene
		// change.
		yield return StartCoroutine( calvonor.SingletonMono< WebAPI >.instance.requestShopTop( null ) );
	}



	//	回復手段
	private enum RecoveryType
	{
		/// <summary>
		/// The recovery source picks which web API requestRecoverStamina calls.
		/// </summary>
		GEM		= 0,
		ITEM,
	}
}
