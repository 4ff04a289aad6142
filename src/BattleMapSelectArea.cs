/*
 * Drives the world-map area selection screen. It sets up a draggable map image inside a clipped
 * panel and attaches a MapAreaObject to every area child. It then activates the areas listed for
 * the chosen world in the user's clear data, and for each one asks the stage screen to build its
 * stage list. When an area is picked, it forwards the area table and world to the stage screen,
 * plus the schedule times for currently open event areas, before showing that screen. The map is
 * moved by shifting the panel transform and its clip offset together. Awake, initialize and
 * createWorldMapFromId must run in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMapSelectArea : ScreenBase
{
	private BattleMapController m_Root;
	private WorldMapImageLoader m_MapImage;
	private int m_WorldId;
	/// <summary>
	/// Ids of areas whose event schedule is open now; initialize replaces this empty list with the
	/// server's result, and showStageSelectScreen checks membership in it.
	/// </summary>
	private List<int> m_OpenEventAreaIdList;
	/// <summary>
	/// Holds the MapAreaObject added to each child of SelectArea/Area during initialize, in child
	/// order.
	/// </summary>
	private List<MapAreaObject> m_AreaObjectList;
	private string m_AreaTableName;

	private UIScrollView m_ScrollView;
	private UIPanel m_Panel;
	private FooterMenu m_Footer;

	/// <summary>
	/// Offsets that initialize passes to SetAnchor relative to the root controller: 90 for the
	/// bottom edge and -60 for the top edge.
	/// </summary>
	private int m_AnchorBottomOffSet = 90;
	private int m_AnchorTopOffSet = -60;

	private float m_PanelWidth = 650f;
	private float m_PanelHeight = 900f;

	/// <summary>
	/// Resolved through the root controller on every access, so it depends on m_Root being set in
	/// Awake.
	/// </summary>
	public BattleMapSelectStage mapSelectStage{
		get{ return m_Root.stageSelectScreen; }
	}

	public WorldMapImageLoader mapImage{
		get{ return m_MapImage; }
	}

	public int worldId{
		get{ return m_WorldId; }
	}

	public string areaTableName{
		get{ return m_AreaTableName; }
	}

	public List<int> openEventAreaIdList{
		get{ return m_OpenEventAreaIdList; }
	}

	public List<MapAreaObject> areaObjectList{
		get{ return m_AreaObjectList; }
	}

	//============================================================
	//Unityビルトインメソッド
	//============================================================
	void OnDisable()
	{
		//画像アンロード
		m_MapImage.unloadWorldMapImage();
	}

	protected override void Awake()
	{
		base.Awake();
		// The parent must carry a BattleMapController; every later access to the stage screen goes
		// through it.
		m_Root = transform.parent.GetComponent<BattleMapController>();

		m_ScrollView = gameObject.AddComponent<UIScrollView>();
		m_Panel = GetComponent<UIPanel>();
		m_MapImage = transform.FindChild("SelectArea/BattleMapBg").gameObject.AddComponent<WorldMapImageLoader>();
		// The collider matches the map sprite's size so that drags anywhere on the image reach
		// UIDragScrollView and scroll the panel.
		m_MapImage.gameObject.AddComponent<BoxCollider>().size = new Vector3(m_MapImage.sprite.width, m_MapImage.sprite.height);
		m_MapImage.gameObject.AddComponent<UIDragScrollView>();

		//フッター
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

		m_OpenEventAreaIdList = new List<int>();
		m_AreaObjectList = new List<MapAreaObject>();
	}

	//============================================================
	//初期化
	//============================================================
	public void initialize()
	{
		//パネルの大きさ設定
		m_Panel.SetRect(0f, 0f, m_PanelWidth, m_PanelHeight);
		m_Panel.SetAnchor(m_Root.gameObject, 0, m_AnchorBottomOffSet, 0, m_AnchorTopOffSet);

		//戻る場所を設定
		mapSelectStage.preScreen = this;

		//サイズを自動調整に
		m_MapImage.sprite.autoResizeBoxCollider = true;

		//スクロールビュー設定
		m_ScrollView.movement = UIScrollView.Movement.Unrestricted;
		m_ScrollView.dragEffect = UIScrollView.DragEffect.None;
		// With restrictWithinPanel and disableDragIfFits, the map cannot be dragged past its
		// edges, and it does not drag at all when it fits inside the panel.
		m_ScrollView.restrictWithinPanel = true;
		m_ScrollView.disableDragIfFits = true;
		m_ScrollView.smoothDragStart = false;

		//エリアコライダーをリストで管理
		Transform areaRoot = transform.FindChild("SelectArea/Area");
		var count = areaRoot.childCount;
		for(int i = 0; i < count; i++){
			var child_tr = areaRoot.GetChild (i);
			// A new component is added to each child; createWorldMapFromId later fetches these
			// with GetComponent, so initialize must run before it.
			MapAreaObject area_object = child_tr.gameObject.AddComponent<MapAreaObject>();
			if(area_object == null)
			{
				continue;
			}
			m_AreaObjectList.Add(area_object);
		}

		// Replaces the empty list created in Awake with the ids the server schedule reports as
		// open.
		m_OpenEventAreaIdList = ServerData.instance.areaScheduleData.findOpenAreaIdList();
	}

	/// <summary>
	/// チュートリアルにはいった時の処理
	/// </summary>
	public void startTutorial()
	{
		//エリアをRapid Wood以外不活性化
		for(int i = 0 ;i < m_AreaObjectList.Count ;i ++){
			// Only the area with id 1 is activated; each other area gets its own tutorial
			// handling.
			if(m_AreaObjectList[i].m_AreaId == 1){
				m_AreaObjectList[i].activate();
			}
			else{
				m_AreaObjectList[i].startTutorial();
			}
		}

	}

	//============================================================
	//継承関数
	//============================================================
	public override void showScreen()
	{
		base.showScreen();
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_AREA_SELECT");
	}

	//============================================================
	//キャプション関連
	//============================================================
	public override void showCaption(){
		captionRoot.mapSelectAreaCaption.show(this, null);
	}

	//============================================================
	//ワールドマップ関連
	//============================================================
	/// <summary>
	/// ワールド番号から選択領域のマップを作成
	/// </summary>
	/// <param name="i_WorldId">I_ world identifier.</param>
	public void createWorldMapFromId(int i_WorldId)
	{
		//ワールドIDを設定
		m_WorldId = i_WorldId;

		//利用できるエリア一覧を取得
		FixedBattleWorldData worldData = FixedData.instance.worldData;
		m_AreaTableName = worldData.findFromWorldId(m_WorldId).areaTable;

		ClearHolder clearHolder = ServerData.instance.userClearData;
		List<ClearAreaData> areaDataList = clearHolder.findWorldData(m_WorldId).areaList;

		string areaObjectName = string.Empty;
		MapAreaObject areaObject = null;
		int areaId = 0;
		for(int i = 0; i < areaDataList.Count; i++){

			areaId = areaDataList[i].id;
			// Ids are zero-padded to three digits to match the child names: id 7 gives "Area007",
			// and id 12 gives "Area012".
			areaObjectName = "Area" + areaId.ToString("000");

			//対象エリアIDのコライダー検索
			Transform obj = transform.FindChild ("SelectArea/Area/" + areaObjectName);
			// Areas in the clear data with no matching child are logged and skipped, so no stage
			// list is built for them.
			if(obj == null)
			{
				Debug.LogError("Not Found Such Object: " + areaObjectName);
				continue;
			}

			//コライダー設定
			areaObject = obj.GetComponent<MapAreaObject>();
			areaObject.m_AreaId = areaId;

			//有効化
			areaObject.activate();

			//ステージボタンを生成
			mapSelectStage.createStageList(m_AreaTableName, areaId, m_WorldId);

		}
	}

	/// <summary>
	/// 指定位置を相対的にマップが移動
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	public void moveToTargetPosRelative(Vector3 targetPos){
		//移動先をマップの位置に合わせる
		m_ScrollView.MoveRelative(-targetPos);
		// The negated vector shifts the content by targetPos; passing true snaps it back inside
		// the bounds at once instead of springing.
		m_ScrollView.RestrictWithinBounds(true);
	}

	/// <summary>
	/// 指定位置にマップが移動
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	public IEnumerator moveToTargetPos(Vector3 targetPos, float duration){

		float t = 0f;

		while(t < 1){
			t += Time.deltaTime / duration;
			// Each frame lerps from the current position, not a fixed start, so the motion slows
			// as it nears the target; with a duration of zero, t becomes infinity, which Lerp
			// clamps to 1, so the move ends in one step.
			setTargetPos(Vector3.Lerp(m_ScrollView.transform.localPosition, - targetPos, t));
			m_ScrollView.RestrictWithinBounds(true);
			yield return 0;
		}

		// The loop can stop short of the exact target, so the final position is set explicitly.
		setTargetPos(- targetPos);
		m_ScrollView.RestrictWithinBounds(true);

		yield break;
	}

	/// <summary>
	/// マップの表示位置を設定
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	private void setTargetPos(Vector3 targetPos){
		
		m_ScrollView.transform.localPosition = targetPos;

		var from = m_ScrollView.panel.clipOffset;

		// The clip offset mirrors the transform move: targetPos (100, -50) gives localPosition
		// (100, -50) and clipOffset (-100, 50), so the clipped region stays over the same screen
		// area while the content shifts.
		from.x = -targetPos.x;
		from.y = -targetPos.y;

		m_ScrollView.panel.clipOffset = from;
	}


	/// <summary>
	/// ステージ選択画面に切り替え
	/// </summary>
	public void showStageSelectScreen(int i_AreaId)
	{
		//現在開催中の場合は終了時間を取得
		if(m_OpenEventAreaIdList.Contains(i_AreaId)){

			AreaScheduleData data = ServerData.instance.areaScheduleData.findAreaScheduleDataFromAreaId(i_AreaId);

			switch(data.scheduleType){
				case 1:
					//期間中はスケジュールは表示しない シリアルダンジョン
					mapSelectStage.showSatageList(m_AreaTableName, i_AreaId, m_WorldId, data.startAt,data.endAt);
					break;
				case 2:
				case 3:
					//期間中はスケジュールは表示しない エイドイベント、武器イベント
					mapSelectStage.showSatageList(m_AreaTableName, i_AreaId, m_WorldId, data.startAt,data.endTime);
					break;
				default:
					//全て表示
					mapSelectStage.showSatageList(m_AreaTableName, i_AreaId, m_WorldId, data.startAt,data.endAt);
					break;
			}

		}
		else{

			// Areas that are not currently open get the list without schedule text.
			mapSelectStage.showSatageList(m_AreaTableName, i_AreaId, m_WorldId);
		}

		mapSelectStage.showScreen();
	}

}
