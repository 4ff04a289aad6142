/*
 * Builds and maintains the home screen's scrolling mission list, with one row for each shown fixed
 * or daily mission, cloned from a hidden template row. atachScrollBar must run before createList,
 * because createList reads the scroll bar's value. createList matches rows against the fixed
 * mission data and the server clear data. It then re-sorts them so inactive rows and cleared
 * missions go last, and restores the scroll position. Rows are found again by a name built from
 * priority and mission id, which clearList, clearNum and the sort comparer all depend on, while
 * reward claims go out as a coroutine through requestMissionAchieve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake stores the template row and adds the grid before base.Awake runs. Afterwards it
/// deactivates the Items and ScrollBars children, so the template row never shows on screen.
/// </summary>
public class HomeMissionList : VerticalListController
{
	
	//--------------------------------------
	// メンバ変数
	//--------------------------------------
	
	private ScrollBarController m_ScrollBar;
	/// <summary>
	/// Added to the template background's height to give the grid's row pitch; for example, a
	/// 120-pixel background gives a pitch of 125.
	/// </summary>
	private readonly int OFFSET_Y = 5;
	
	//--------------------------------------
	// 初期化
	//--------------------------------------
	
	protected override void Awake()
	{
		// Componentに依存しないこと
		// ミッション一覧のリストを取っておく
		m_ListObj = transform.FindChild ("Items/Item/MissionListItem").gameObject;
		
		//グリッドのgameObject作成
		var addUIGrid = gameObject.AddComponent<AddUIGrid> ();
		
		//初期化
		base.Awake ();
		
		//リストオブジェクトの高さを取得
		var objHeight = m_ListObj.transform.FindChild ("ListItemBg").GetComponent<UISprite> ().height;
		
		//間隔の設定
		addUIGrid.setUpVertical (objHeight + OFFSET_Y);
		
		//リストオブジェクトを非表示化
		transform.FindChild ("Items").gameObject.SetActive (false);
		
		//スクロールバー非表示
		transform.FindChild ("ScrollBars").gameObject.SetActive (false);
		
		//アンカー設定
		setAnchor ();
	}
	
	/**
     * スクロールバーの設定
    */
	public void atachScrollBar ( int i_Depth ){
		//スクロールバー追加
		m_ScrollBar = gameObject.AddComponent<ScrollBarController> ();
		
		//バーの開始オブジェクトを生成
		m_ScrollBar.atach ();
		
		//スクロールバーアンカー設定
		m_ScrollBar.setAnchor();
		
		//スクロールバーDepth設定
		m_ScrollBar.setDepth ( i_Depth );
	}
	
	//--------------------------------------
	// リスト作成
	//--------------------------------------
	
	/// <summary>
	/// 一覧を作成
	/// </summary>
	public override void createList ()
	{
		// Fixed missions are handled before daily ones, and both kinds write rows into this same
		// transform. m_ScrollBar must already be set by atachScrollBar, since its value is read
		// just below.
		createMissionList ();
		createDailyMissionList ();
		
		//スクロール値を保存
		var scrollVal = m_ScrollBar.myScrollBar.value;
		
		//再配置Componentに最初に移動する様にクリップ値を偽装する
		m_ScrollView.panel.clipOffset = new UnityEngine.Vector2(0.0f, 0.0f);
		
		//ミッション再配置クリア後達成済みを下に持ってくるように配置する
		m_Repositioner.setCustomSort ( this.sortClearAsc );
		// Rows are ordered by sortClearAsc. The scroll value saved above, read before clipOffset
		// was zeroed, is what resetPosition puts back afterwards, so the user's place survives a
		// rebuild.
		m_Repositioner.run ();
		
		//アンカー設定
		setAnchor ();
		
		//スクロール位置を元に戻す
		resetPosition (scrollVal);
	}
	
	/// <summary>
	/// ミッションリストを作成
	/// </summary>
	private void createMissionList () 
	{
		// Keeps the template inactive, so each Instantiate below makes an inactive clone that is
		// only switched on after it has been parented and rescaled.
		m_ListObj.SetActive ( false );
		
		//インスタンスを取得
		var orderMissions = 
			calvonor.SingletonMono<FixedData> .instance.missionData.findOrderMission ();
		// Ids the server reports as cleared; each one is mapped back to its row through the fixed
		// data's priority.
		var missionClearData = calvonor.SingletonMono<ServerData>.instance.missionClearData;
		var fixedMission = 
			calvonor.SingletonMono<FixedData> .instance.missionData;
		
		//クリア済みを削除
		foreach( int missionId in missionClearData.clearData ) 
		{
			int missionIndex = fixedMission.findFromMissionId(missionId).priority;
			
			// The row name is the priority followed by the id padded to six digits; for example,
			// priority 3 and id 42 give "3000042".
			Transform removeObj = transform.FindChild ( missionIndex.ToString () + missionId.ToString("000000") );
			// A cleared mission that has no row yet is skipped. An existing row is only
			// deactivated, not destroyed, so it stays a child and can still be found by name.
			if( removeObj ) 
			{
				removeObj.gameObject.SetActive ( false );
			}
		}
		
		//作成済みを表示状態に修正
		foreach ( FixedMissionData.Param param in orderMissions ) 
		{
			int missionId = param.missionId;
			// Missions whose isShow is false get no row, and any row they already have is left as
			// it is.
			if(! param.isShow() ) continue;
			
			var murObj = transform.FindChild ( param.priority.ToString () + missionId.ToString("000000") );
			if( murObj ) 
			{
				// An existing row is refreshed in place. A row deactivated by the loop above stays
				// inactive, because setData does not change activation.
				murObj.GetComponent<HomeMissionListObj> ().setData ();
			} 
			else 
			{
				//オブジェクト生成
				var newObj = Instantiate ( m_ListObj ) as GameObject;
				// The component is added to the still-inactive clone, and initialize then setUp
				// run only after activation, in that order, since setUp uses the references
				// initialize collects.
				newObj.AddComponent<HomeMissionListObj> ();
				// This name is the lookup key reused by the clear loop, clearList and
				// sortClearAsc, which parses it as a number.
				newObj.name = param.priority.ToString () + missionId.ToString("000000");
				// Parenting makes the row a direct child, which is what FindChild and clearNum
				// look through. localScale is set afterwards because assigning a parent keeps
				// world scale, so the local scale can end up other than one.
				newObj.transform.parent = transform;
				//等倍にスケール補正する
				newObj.transform.localScale = Vector3.one;
				//表示
				newObj.SetActive ( true );
				
				//初期化
				newObj.GetComponent<HomeMissionListObj> ().initialize ();
				// FIXED makes setUp read the fixed mission table for this id.
				newObj.GetComponent<HomeMissionListObj> ().setUp ( missionId , GlobalDefine.MissionOrderType.FIXED);
			}
		}
	}
	
	/// <summary>
	/// デイリーミッションリストを作成
	/// </summary>
	private void createDailyMissionList () 
	{
		// Follows the same steps as createMissionList but reads the daily tables and marks new
		// rows DAILY. Rows from both lists share one parent and one naming scheme.
		m_ListObj.SetActive ( false );
		
		//インスタンスを取得
		var orderMissions = 
			calvonor.SingletonMono<FixedData> .instance.dailyMissionData.findOrderMission ();
		var missionClearData = calvonor.SingletonMono<ServerData>.instance.dailyMissionClearData;
		var dailyMission = 
			calvonor.SingletonMono<FixedData> .instance.dailyMissionData;
		
		//クリア済みを削除
		foreach( int missionId in missionClearData.clearData ) 
		{
			// The daily table's priority builds the same kind of row name as for fixed missions.
			int missionIndex = dailyMission.findFromMissionId(missionId).priority;
			
			Transform removeObj = transform.FindChild ( missionIndex.ToString () + missionId.ToString("000000") );
			if( removeObj ) 
			{
				// Hidden as in the fixed case; the row stays a child, so clearNum and clearList
				// still see it.
				removeObj.gameObject.SetActive ( false );
			}
		}
		
		//作成済みを表示状態に修正
		foreach ( FixedDailyMissionData.Param param in orderMissions ) 
		{
			if(! param.isShow() ) continue;
			int missionId = param.missionId;
			
			var murObj = transform.FindChild ( param.priority.ToString () + missionId.ToString("000000") );
			if( murObj ) 
			{
				murObj.GetComponent<HomeMissionListObj> ().setData ();
			} 
			else 
			{
				//オブジェクト生成
				var newObj = Instantiate ( m_ListObj ) as GameObject;
				newObj.AddComponent<HomeMissionListObj> ();
				newObj.name = param.priority.ToString () + missionId.ToString("000000");
				newObj.transform.parent = transform;
				//等倍にスケール補正する
				newObj.transform.localScale = Vector3.one;
				//表示
				newObj.SetActive ( true );
				
				//初期化
				newObj.GetComponent<HomeMissionListObj> ().initialize ();
				// DAILY sends both setUp and any later achieve request down their daily branches.
				newObj.GetComponent<HomeMissionListObj> ().setUp ( missionId , GlobalDefine.MissionOrderType.DAILY);
			}
		}
	}
	
	/// <summary>
	/// ミッション一覧の数を取得
	/// </summary>
	/// <returns>ミッションリスト個数</returns>
	public int missionListCount () 
	{
		///ListObj を削除
		return transform.childCount - 1;
	}
	
	/// <summary>
	/// ミッションリストを描画
	/// </summary>
	public void showMissionList () 
	{
		//ミッション一覧にデータを書き込み
		createList ();
		
		//スクロール位置を調整
		resetPosition ();
	}
	
	/// <summary>
	/// ミッションの並び順を達成済みを下に調整
	/// </summary>
	/// <returns>比較結果</returns>
	/// <param name="a">比較元</param>
	/// <param name="b">比較先</param>
	private int sortClearAsc( Transform a , Transform b )
	{
		//昇順
		const int ASC = -1;
		//降順
		const int DESC = 1;
		
		// The return values are labelled by the file's own constants: DESC (1) puts a below b, and
		// ASC (-1) puts a above b. Inactive rows sink first, then cleared missions, and the
		// remaining ties are ordered by the row's numeric name.
		var aMission = a.GetComponent<HomeMissionListObj> ();
		// Names are parsed as decimals. For example, "12000005" against "3000042" gives DESC, so
		// the longer digit string sorts lower, and equal names also give DESC.
		var bMission = b.GetComponent<HomeMissionListObj> ();
		
		//非アクティブを下に
		if (! a.gameObject.activeSelf ) 
		{
			// Checked before b, so when both rows are inactive, a is still reported as below.
			return DESC;
		}
		//bが非アクティブの場合
		if (! b.gameObject.activeSelf ) 
		{
			return ASC;
		}
		
		//ミッション達成済みを下に
		if (aMission.m_Mission.checkClear ()) 
		{
			if( bMission.m_Mission.checkClear () ) 
			{
				//同じ判定
				return decimal.Parse(aMission.name) >= decimal.Parse(bMission.name) ? DESC : ASC;
			}
			// Only a is cleared here, so it goes below.
			return DESC;
		} 
		//bだけ達成済みなら
		if (bMission.m_Mission.checkClear ()) 
		{
			// When only b is cleared, ASC is returned.
			return ASC;
		}
		
		//どちらも未達成ならIDの大きい方を下に
		return decimal.Parse(aMission.name) >= decimal.Parse(bMission.name) ? DESC : ASC;
	}
	
	/// <summary>
	/// クリア済みミッションのリスト
	/// </summary>
	public List<MissionTypeBase> clearList () 
	{
		// Rebuilds the rows first so that each row's clear state is current before it is
		// collected.
		createList ();
		
		// Fixed missions come first, then daily ones, each in the order findOrderMission returns.
		var result = new List<MissionTypeBase>();
		
		//普通のミッション
		List<FixedMissionData.Param> missions = 
			calvonor.SingletonMono<FixedData>.instance.missionData.findOrderMission ();
		
		foreach ( FixedMissionData.Param mission in missions ) 
		{
			int missionId = mission.missionId;
			var obj = transform.FindChild ( mission.priority.ToString () + missionId.ToString("000000") );
			// Transform.Find also returns inactive children, so rows hidden because the server
			// reports them cleared are still checked here. Missions with no row are skipped.
			if ( obj ) 
			{
				if( obj.GetComponent<HomeMissionListObj>().m_Mission.checkClear () ) 
				{
					result.Add ( obj.GetComponent<HomeMissionListObj>().m_Mission );
				}
			}
		}
		
		//デイリーミッション
		List<FixedDailyMissionData.Param> dailyMissions = 
			calvonor.SingletonMono<FixedData>.instance.dailyMissionData.findOrderMission ();
		
		foreach ( FixedDailyMissionData.Param dailyMission in dailyMissions ) 
		{
			int missionId = dailyMission.missionId;
			var obj = transform.FindChild ( dailyMission.priority.ToString () + missionId.ToString("000000") );
			if ( obj ) 
			{
				if( obj.GetComponent<HomeMissionListObj>().m_Mission.checkClear () ) 
				{
					result.Add ( obj.GetComponent<HomeMissionListObj>().m_Mission );
				}
			}
		}
		
		// Empty when no row's mission reports checkClear as true.
		return result;
	}
	
	/// <summary>
	/// ミッションクリアしたときにGメッセージから呼ばれてアチーブリクエスト
	/// </summary>
	/// <param name="i_AchieveMission">クリアしたミッションデータ </param>
	/// <param name="i_SuccessCallback">取得成功時のCallback</param>
	private IEnumerator requestMissionAchieveImpl ( MissionTypeBase i_AchieveMission , System.Action i_SuccessCallback ) 
	{
		//SingleCall Request
		var req = new MissionAchieveAPI.Request ();
		// Only one achievements array is filled, chosen by the mission's order type; any other
		// order type sends the request with neither array set.
		switch (i_AchieveMission.orderType)
		{
		case GlobalDefine.MissionOrderType.DAILY:
			//Achievementインスタンス生成
			var achieve_daily = new MissionAchieveAPI.Achievement ();
			//取得物のリスト
			var present_daily = new List < MissionAchieveAPI.Present > ();
			
			//mission_entity_id
			achieve_daily.mission_entity_id = i_AchieveMission.missionId ;
			
			//報酬取得
			var missionReward_daily = 
				calvonor.SingletonMono<FixedData>.instance.missionRewardData.findFromRewardId ( i_AchieveMission.rewardId );
			
			//報酬カテゴリーリスト
			for (int i = 0; i < missionReward_daily.categoryId.Length; i++ ) 
			{
				//該当無しなら出さない
				if ( missionReward_daily.categoryId [i] == 0 ) 
				{
					// A category of 0 marks an empty reward slot; for example, categoryId {3,0,5}
					// yields two presents, from slots 0 and 2. itemId and itemNum are read at the
					// same index, so they must be at least as long as categoryId.
					continue;
				} 
				
				present_daily.Add ( new MissionAchieveAPI.Present 
				                   ( i_AchieveMission.missionTitle , 
				 i_AchieveMission.missionExplain , 
				                    missionReward_daily.categoryId [i] , 
				                    missionReward_daily.itemId [i],
				                    missionReward_daily.itemNum [i]) );
			}
			//mission_entity_id + present
			achieve_daily.mission_entity_id = i_AchieveMission.missionId ;
			achieve_daily.presents = present_daily.ToArray();
			
			//引数作成
			req.achievements_daily = new MissionAchieveAPI.Achievement[1];
			// A one-element array, so each call claims a single mission.
			req.achievements_daily[0] = achieve_daily;
			break;
			
		case GlobalDefine.MissionOrderType.FIXED:
			//Achievementインスタンス生成
			var achieve_per = new MissionAchieveAPI.Achievement ();
			//取得物のリスト
			var present_per = new List < MissionAchieveAPI.Present > ();
			
			//mission_entity_id
			achieve_per.mission_entity_id = i_AchieveMission.missionId ;
			
			//報酬取得
			var missionReward_per = 
				calvonor.SingletonMono<FixedData>.instance.missionRewardData.findFromRewardId ( i_AchieveMission.rewardId );
			
			//報酬カテゴリーリスト
			for (int i = 0; i < missionReward_per.categoryId.Length; i++ ) 
			{
				//該当無しなら出さない
				if ( missionReward_per.categoryId [i] == 0 ) 
				{
					// Empty slots are skipped in the same way as in the daily branch.
					continue;
				} 
				
				present_per.Add ( new MissionAchieveAPI.Present 
				                   ( i_AchieveMission.missionTitle , 
				 i_AchieveMission.missionExplain , 
				                    missionReward_per.categoryId [i] , 
				                    missionReward_per.itemId [i],
				                    missionReward_per.itemNum [i]) );
			}
			//mission_entity_id + present
			achieve_per.mission_entity_id = i_AchieveMission.missionId ;
			achieve_per.presents = present_per.ToArray();
			
			//引数作成
			req.achievements_per = new MissionAchieveAPI.Achievement[1];
			// Fixed missions go in achievements_per rather than achievements_daily.
			req.achievements_per[0] = achieve_per;
			break;
		}


		
		//Request発行
		yield return StartCoroutine ( calvonor.SingletonMono<WebAPI>.instance.requestMissionAchieve( req , null ) );
		
		// If pushDialogDispose is set after the request, the coroutine stops here and the callback
		// is never invoked.
		if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose) yield break;

		// Invoked without a null check, so callers must pass an action.
		i_SuccessCallback ();
	}
	public void requestMissionAchieve ( MissionTypeBase i_AchieveMission , System.Action i_SuccessCallback )
	{
		// The coroutine runs on this component, so it stops if this object is deactivated or
		// destroyed before the request finishes.
		StartCoroutine ( requestMissionAchieveImpl( i_AchieveMission , i_SuccessCallback ) );
	}
	
	/// <summary>
	///  クリア済み個数を取得
	/// </summary>
	public int clearNum 
	{
		get 
		{
			// Counts cleared missions among the direct children; the home screen uses this for its
			// mission badge.
			int clearNum = 0;
			
			foreach ( Transform curTrans in transform ) 
			{
				var curMurObj = curTrans.GetComponent<HomeMissionListObj> ();
				
				// Children without a row component, such as the Items container, are skipped.
				if( curMurObj == null ) continue;
				
				// Inactive rows still count; for example, five rows with two cleared give 2,
				// whether or not those rows are shown.
				if( !curMurObj.m_Mission.checkClear () ) continue;
				
				clearNum ++;
			}
			
			return clearNum;
		}
	}
	
	/// <summary>
	/// アンカー設定
	/// </summary>
	public void setAnchor () 
	{
		//アンカー追加
		this.gameObject.AddComponent < ScrollViewAnchorSetter > ();
	}
}//class HomeMissionList
