/*
 * Builds a three-level world, area and stage index of clear progress from database rows and
 * answers lookups on it. The array constructor feeds each row through addDbData, which finds or
 * creates the world, area and stage entries in turn and then overwrites the stage's state and
 * achievement flags, so a later row for the same stage wins. Lookups walk the same chain with
 * linear searches and return null as soon as a level is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using calvonor;

[System.Serializable]
public class ClearHolder
{
	/// 自分クリアデータリスト
	List<ClearWorldData> worldList;

	/// コンストラクタ
	public ClearHolder()
	{
	}
	
	/// コンストラクタ
	public ClearHolder( DbClearData[] datas )
	{
		// The list must exist before addDbData runs, since every lookup iterates over it.
		worldList = new List<ClearWorldData>();
		
		foreach( DbClearData data in datas )
		{
			this.addDbData( data );
		}
	}
	
	/// 指定ステージのクリアデータを取得
	public ClearStageData findStageData(int i_WorldId, int i_AreaId, int i_StageId)
	{
		ClearWorldData clearWorldData = this.findWorldData(i_WorldId);
		if (clearWorldData == null){ return null; }
		ClearAreaData clearAreaData = clearWorldData.findAreaData(i_AreaId);
		if (clearAreaData == null) {return null;}
		ClearStageData clearStageData = clearAreaData.findStageData(i_StageId);
		
		return clearStageData;
	}
	
	/// 指定のエリアのクリアデータを取得
	public ClearAreaData findAreaData(int i_WorldId, int i_AreaId)
	{
		ClearWorldData clearWorldData = this.findWorldData(i_WorldId);
		if (clearWorldData == null) {return null;}
		ClearAreaData clearAreaData = clearWorldData.findAreaData(i_AreaId);
		
		return clearAreaData;
	}

	/// 指定のワールドのクリアデータを取得
	public ClearWorldData findWorldData(int i_WorldId)
	{
		foreach (ClearWorldData clearWorldData in this.worldList)
		{
			if (clearWorldData.id == i_WorldId)
			{
				return clearWorldData;
			}
		}
		return null;
	}

	/// 指定のエリアがそのワールドにおける最新のエリアか確認
	public bool checkLatestArea(int i_WorldId, int i_AreaId)
	{
		// Returns true when any stage in the area is still new or not cleared; an area with no
		// stages gives false.
		List<ClearStageData> clearAreaDatas = this.findWorldData(i_WorldId).findAreaData(i_AreaId).stageList;

		foreach (ClearStageData clearStageData in clearAreaDatas)
		{
			GlobalDefine.ClearState s = (GlobalDefine.ClearState)(clearStageData.state);
			if( s == GlobalDefine.ClearState.NEW || s == GlobalDefine.ClearState.NOT_CLEAR )
				return true;
		}

		return false;
	}
	

	/// クリア済みかどうかを判定
	public bool isStageClear( int i_WorldId, int i_AreaId, int i_StageId )
	{
		ClearStageData clearStageData = this.findStageData( i_WorldId, i_AreaId, i_StageId );
		// A stage with no record counts as not cleared.
		if( clearStageData == null ){ return false; }
		return (clearStageData.state == (int)( GlobalDefine.ClearState.CLEAR ));;
	}
	
	/// ロードデータを追加する
	void addDbData( DbClearData data )
	{
		// Rows whose world the fixed world table reports as invalid are dropped before any entry
		// is created.
		if( FixedData.instance.worldData.isInvalid(data.world_id) ) return;
		
		ClearWorldData clearWorldData = this.findWorldData(data.world_id);
		if(clearWorldData == null)
		{
			clearWorldData = new ClearWorldData(data);
			worldList.Add( clearWorldData );
		}
		
		ClearAreaData clearAreaData = clearWorldData.findAreaData(data.area_id);
		if(clearAreaData == null)
		{
			clearAreaData = new ClearAreaData( data );
			clearWorldData.areaList.Add( clearAreaData );
		}
		
		ClearStageData clearStageData = clearAreaData.findStageData(data.stage_id);
		if(clearStageData == null)
		{
			clearStageData = new ClearStageData( data );
			clearAreaData.stageList.Add( clearStageData );
		}
		
		// The new flag takes priority over the win count; otherwise zero wins means not cleared
		// and any positive count means cleared, e.g. win_count 3 gives CLEAR.
		if( data.is_new )
		{
			clearStageData.state = (int)( GlobalDefine.ClearState.NEW );
		}
		else
		{
			clearStageData.state = ( ( data.win_count == 0 ) ? (int)( GlobalDefine.ClearState.NOT_CLEAR ) : (int)( GlobalDefine.ClearState.CLEAR ) );
		}
		
		clearStageData.isAchievedKillAll = data.is_achieved_kill_all;
		clearStageData.isAchievedKillKing = data.is_achieved_kill_king;
		clearStageData.isAchievedCapture = data.is_achieved_capture;

	}
}
