/*
 * Holds mission rows with timing, requirement, reward and prerequisite fields. isShow compares the
 * current time from TimeManager with the parsed startAt and endAt strings. findFromMissionId
 * returns the first row with a given ID or throws. findOrderMission uses the server's clear data
 * to list missions that are not yet cleared and whose prerequisite, if any, is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ミッション設定データ
/// </summary>
public class FixedMissionData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Param
	{
		public int				priority = 0 ;			// 優先度
		public int				missionId			= 0 ;			// ミッションID
		public int				missionTypeId    = 0 ;			// ミッションIDタイプ  1.ログボ、2.デイリー、3.ユークエ、4.イベント
		public string			title;			// ミッションタイトル
		public string			explain;			// 説明
		public int				needNum		= 0 ;			// 必要数
		public int[]            key;
		public int				rewardId		= 0 ;			// 報酬ID
		public int				prevMissionId		= 0 ;		// 前提ミッションID
		public string			startAt;			// 開始
		public string			endAt;			// 終了

		public	bool	isShow()
		{
			System.DateTime	time = TimeManager.instance.now;

			// startAt and endAt are parsed with DateTime.Parse on every call, using the current
			// culture. Both bounds are inclusive, so a mission is shown at exactly its start and
			// end times.
			System.DateTime startTime = System.DateTime.Parse(startAt);
			if( time.CompareTo(startTime) < 0 )
			{
				return false;
			}

			System.DateTime endTime = System.DateTime.Parse(endAt);
			if( time.CompareTo(endTime) > 0 )
			{
				return false;
			}

			return true;
		}
	}

	public List<Param>		param		= new List<Param>();

	////////////////////////////////////////
	//	操作

	/// <summary>
	/// ミッションIDからミッションデータを取得する
	/// </summary>
	/// <param name="i_MissionId"></param>
	/// <returns></returns>
	public FixedMissionData.Param findFromMissionId( int i_MissionId )
    {
        foreach( FixedMissionData.Param mission in param )
        {
            if( mission.missionId == i_MissionId )
            {
                return mission;
            }
        }
        throw new UnityException("MissionData Not Found : MissionId > " + i_MissionId);
    }


	/// <summary>
	/// 挑戦可能な順番のデータを優先度順で返す
	/// </summary>
	/// <returns></returns>
	public List<FixedMissionData.Param> findOrderMission()
	{
		List<FixedMissionData.Param> result = new List<FixedMissionData.Param>();

		// ミッションクリアデータ
		MissionClearData missionClearData = ServerData.instance.missionClearData;
		
        // Example: mission 5 with prevMissionId 3 is listed only while 5 is uncleared and 3 is
        // cleared; a mission with prevMissionId 0 is listed whenever it is uncleared.
        foreach( FixedMissionData.Param mission in param )
        {
			// 先行ミッションが無い
			if( mission.prevMissionId == 0 && missionClearData.checkClear(mission.missionId) == false )
			{
				result.Add(mission);
			}
			else if( missionClearData.checkClear(mission.missionId) == false && missionClearData.checkClear(mission.prevMissionId) == true )
			{
				// 先行ミッションがクリアされている
				result.Add(mission);
			}
			else
			{
				// NOP
			}
        }

		// Rows are added in param order; the priority field is not consulted here.
		return result;
	}
}
