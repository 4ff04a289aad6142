/*
 * Manages the stage selection window shown over the world map. Awake finds its labels, close
 * button, schedule panel and out-of-area collider, and adds a StageListController; both the close
 * button and clicks outside the window call moveToBack. createStageList builds a list while the
 * map is created, and showSatageList fills the captions and schedule state, then shows the list
 * for a chosen area. showConfirmSallyScreen hands the current world, area, stage and stage table
 * to the confirmation screen. The list is refreshed when the header reports a stamina update and
 * when the app resumes while the window is active.
 */
using UnityEngine;
using System;

public class BattleMapSelectStage : ScreenBase
{
	/// <summary>
	/// Public, and also assigned in initialize from the parent's BattleMapController;
	/// confirmSallyScreen reads through it.
	/// </summary>
	public BattleMapController m_Root;

	public StageListController m_StageList;

	//キャプション
	private UILabel m_CaptionSelectStage;		//キャプション：ステージ選択
	private UILabel m_CaptionSelectStageNum;	//キャプション：ステージNO

	private int m_WorldId;
	/// <summary>
	/// The last world and area passed to showSatageList or createStageList; they are copied into
	/// the confirmation screen when a stage is chosen.
	/// </summary>
	private int m_AreaId;

	private GameObject m_EventSchedule;		//開催中ステージの場合の説明
	private UILabel m_EventScheduleText;	//開催中ステージの場合の終了時間

	private UIButton m_CloseButton;	//×ボタン

	private string m_StageTableName;

	private UIPanel m_Panel;

	private OutOfAreaCollider m_OutOfAreaColl;	//非選択領域コライダー
	private UISprite m_DialogBg;

	private FooterMenu m_Footer;
	private HeaderUserStatusSetter m_HeaderStatus;

	public UIButton closeButton{ get{ return m_CloseButton; } }

	//============================================================
	//Unityビルトインメソッド
	//============================================================
	protected override void Awake()
	{
		 //スーパークラスのAwake呼び出し
		base.Awake();

		//コンポーネント取得
		Transform selectStageRoot = transform.FindChild("SelectStageWindow");
		m_StageList = selectStageRoot.FindChild ("StageList/ScrollView").gameObject.AddComponent<StageListController>();
		m_CaptionSelectStage = selectStageRoot.FindChild("CaptionSelectStage").GetComponent<UILabel>();
		m_CaptionSelectStageNum = selectStageRoot.FindChild("CaptionSelectStageNum").GetComponent<UILabel>();
		m_CloseButton = selectStageRoot.FindChild("Close").GetComponent<UIButton>();
		m_Panel = selectStageRoot.GetComponent<UIPanel>();

		//開催スケジュール
		m_EventSchedule = selectStageRoot.FindChild("EventSchedule").gameObject;
		m_EventScheduleText = m_EventSchedule.transform.FindChild("EventScheduleText").GetComponent<UILabel>();

		Transform outOfAreaRoot = selectStageRoot.FindChild("UnselectableArea");
		m_OutOfAreaColl = outOfAreaRoot.gameObject.AddComponent<OutOfAreaCollider>();
		m_DialogBg = transform.FindChild("SelectStageWindow/DialogBg").GetComponent<UISprite>();

		//ダイアログ背景にコライダーを追加
		var bcDialogBg = m_DialogBg.gameObject.AddComponent<BoxCollider>();
		// The collider starts at the sprite's current size; initialize turns on
		// autoResizeBoxCollider so that it follows later size changes.
		bcDialogBg.size = m_DialogBg.localSize;

		//閉じるボタン
		EventDelegate d = new EventDelegate(delegate() {

			moveToBack();
			CommonSEPlayer se = CommonSEPlayer.findComponent();
			se.playCancel();

		});
		// Set replaces any existing onClick handlers instead of adding to them.
		EventDelegate.Set(m_CloseButton.onClick, d);

		//フッターメニュー
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		m_HeaderStatus = GameObject.Find("CommonHeaderMenuSD.psd/HeaderMenu/PlayerProfile").GetComponent<HeaderUserStatusSetter>();

		//ステージリストの更新を通知
		m_HeaderStatus.onStaminaUpdate = m_StageList.updateStageList;

	}

	/// <summary>
	/// アプリケーションが中断または復帰したとき
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause(bool pauseStatus){

		if(pauseStatus){
			//中断の場合の処理

		}
		else{
			//復帰の場合の処理
			if(gameObject.activeSelf){
				// The list is refreshed only while this window is active; a resume while it is
				// hidden leaves the list as it was.
				m_StageList.updateStageList();
			}
			
		}
	}

	/// <summary>
	/// チュートリアルにはいった時の処理
	/// </summary>
	public void startTutorial()
	{
		// Both ways out of the window lose their colliders, so during the tutorial the player
		// cannot close it.
		m_CloseButton.setColliderEnaibled(false);
		m_OutOfAreaColl.collider.enabled = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void initialize()
	{
		m_Root = transform.parent.GetComponent<BattleMapController>();

		m_Panel.depth = 2;
		// Clicks on the area around the window go back the same way as the close button.
		m_OutOfAreaColl.onClick = moveToBack;
		m_DialogBg.autoResizeBoxCollider = true;

		// Set here and again in showConfirmSallyScreen, so the confirmation screen returns to this
		// window.
		confirmSallyScreen.preScreen = this;

	}

	//============================================================
	//継承関数
	//============================================================
	public override void showScreen()
	{
		base.showScreen();
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_STAGE_SELECT");
	}

	public override void showCaption()
	{
		hideCaption();
	}

	//============================================================
	//publicメソッド
	//============================================================
	/// <summary>
	/// ステージリストを表示
	/// </summary>
	public void showSatageList(string i_AreaTableName, int i_AreaId, int i_WorldId)
	{
		m_WorldId = i_WorldId;
		m_AreaId = i_AreaId;
		// Looks up the area row by table name, then by area id; its stage table name drives the
		// list.
		FixedBattleAreaData.Param areaData = FixedData.instance.areaData.findFromAreaTableName(i_AreaTableName).findFromAreaId(i_AreaId);
		m_StageTableName = areaData.stageTable;

		//キャプション変更
		m_CaptionSelectStage.text = areaData.areaName;
		m_CaptionSelectStageNum.text = areaData.areaId.ToString();

		//リスト準備
		m_StageList.stageTableName = m_StageTableName;

		//表示判定
		switch((GlobalDefine.StageType)areaData.stageType){

			// NORMAL areas show the number caption, while SPECIAL and EVENT hide it; any other
			// type leaves the label as the previous call set it.
			case GlobalDefine.StageType.NORMAL:
				m_CaptionSelectStageNum.gameObject.SetActive(true);
				break;

			case GlobalDefine.StageType.SPECIAL:
			case GlobalDefine.StageType.EVENT:
				m_CaptionSelectStageNum.gameObject.SetActive(false);
				break;

			default:
				break;
		}

		//開催中か
		switch((GlobalDefine.StageType)areaData.stageType){

			case GlobalDefine.StageType.NORMAL:
			case GlobalDefine.StageType.SPECIAL:
				m_EventSchedule.SetActive(false);
				break;

			// Only EVENT areas show the schedule panel, whose text the five-argument overload sets
			// beforehand; types not listed leave its visibility unchanged.
			case GlobalDefine.StageType.EVENT:
				
				m_EventSchedule.SetActive(true);
		
				break;

			default:
				break;
		}

		m_StageList.setupList();
		m_StageList.showList();
	}

	/// <summary>
	/// ステージリストを表示
	/// </summary>
	public void showSatageList(string i_AreaTableName, int i_AreaId, int i_WorldId, DateTime i_StartAt, DateTime i_EndAt)
	{
		//テキスト取得
		string text = FixedData.instance.textData.findFromDefineName("MSG_EVENT_STAGE_SCHEDULE").message;

		//イベント終了時間を取得
		string endAtFormat = FixedData.instance.textData.findFromDefineName("MSG_EVENT_SCHEDULE_FORMAT").message;
		// The end time is formatted with a pattern taken from the text table, then substituted for
		// the "[%1]" marker in the message.
		string endAt  = i_EndAt.ToString(endAtFormat);
	
		text = text.Replace("[%1]", endAt);

		// The text is written before delegating, but it is seen only when the area's stage type is
		// EVENT, because the other overload hides the panel for NORMAL and SPECIAL.
		m_EventScheduleText.text = text;

		showSatageList(i_AreaTableName, i_AreaId, i_WorldId);
	
	}


	/// <summary>
	/// ステージリストを生成
	/// </summary>
	public void createStageList(string i_AreaTableName, int i_AreaId, int i_WorldId){
		
		m_WorldId = i_WorldId;
		m_AreaId = i_AreaId;

		// Only UnityException is caught and logged; other exception types thrown by the lookups or
		// by list creation propagate to the caller.
		try{
			FixedBattleAreaData.Param areaData = FixedData.instance.areaData.findFromAreaTableName(i_AreaTableName).findFromAreaId(i_AreaId);
			m_StageTableName = areaData.stageTable;
			m_StageList.stageTableName = m_StageTableName;
			// Unlike showSatageList, this only builds the list; it neither shows it nor changes
			// the captions.
			m_StageList.createList();
		} catch(UnityException e){
			Debug.LogError(e);
		}

	}

	public BattleMapConfirmSally confirmSallyScreen{
		get{ return m_Root.confirmSallyScreen; }
	}
		
	/// <summary>
	/// 出撃確認画面に切り替え
	/// </summary>
	public void showConfirmSallyScreen(int i_StageId)
	{
		//画面を非表示
		hideScreen();

		confirmSallyScreen.preScreen = this;
		// Copies the selection from the last showSatageList or createStageList call, together with
		// the chosen stage id.
		confirmSallyScreen.selectedWorldId = m_WorldId;
		confirmSallyScreen.selectedAreaId = m_AreaId;
		confirmSallyScreen.selectedStageId = i_StageId;
		confirmSallyScreen.selectedStageTableName = m_StageTableName;
		confirmSallyScreen.showScreen();

	}

	public StageListController stageList{
		get{ return m_StageList; }
	}

	public string stageTableName{
		get{ return m_StageTableName; }
	}

	public int worldId{
		get{ return m_WorldId; }
	}

	public int areaId{
		get{ return m_AreaId; }
	}

}
