/*
 * Holds daily mission rows that form chains through prevMissionId, each with a display window
 * given as start and end strings. isShow checks that window against TimeManager's clock.
 * findOrderMission uses the clear state in ServerData to pick, in each chain, the missions that
 * are not yet cleared and whose predecessor is cleared or absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：デイリーミッション
/// </summary>
public class FixedDailyMissionData : ScriptableObject
{
	/// <summary>
	/// パラメータ
	/// </summary>
	[Serializable]
	public class Param
	{
		public int priority;
		public int missionId;
        public int missionTypeId;
		public string title;
		public string explain;
		public int needNum;
		public int[] key;
		public int rewardId;
		public int prevMissionId;
		public string startAt;
		public string endAt;

		public Param(){}

		/// <summary>
		/// 表示対象かを判定
		/// </summary>
		public bool isShow()
		{
			// 出現期間
			var today = TimeManager.instance.now;
			// Both bounds are parsed on each call and count as inside the window, so a mission
			// shows exactly at startAt and at endAt; a string that DateTime.Parse cannot read
			// throws FormatException.
			var startDate = DateTime.Parse (this.startAt);
			if (today.CompareTo(startDate) < 0)
			{ // 表示期間でない
				return false;
			}
			var endDate = DateTime.Parse (this.endAt);
			if (today.CompareTo(endDate) > 0)
			{ // 表示期間でない
				return false;
			}

			return true;
		}
	}

	// スクリプタブルを使うとInspector上で定義したリストが反映されない。
	// シリアライズをつけると干渉してくるので、fieldで普通のフィールドとして定義する。
	public List<Param> param = new List<Param>();

	/// <summary>
	/// ミッションIDから検索
	/// </summary>
	/// <returns>パラメータ</returns>
	public FixedDailyMissionData.Param findFromMissionId(int i_MissionId)
	{
		foreach (FixedDailyMissionData.Param param in param) 
		{
			if (param.missionId == i_MissionId) 
			{
				return param;
			}
		}

		throw new UnityException ("MissionData Not Found : MissionId > " + i_MissionId);
	}

    /// <summary>
    /// ゲームで有効な（順番通りの）ミッションリストを取得する
    /// </summary>
    /// <returns></returns>
    public List<FixedDailyMissionData.Param> findOrderMission()
    {
        List<FixedDailyMissionData.Param> currentList = new List<FixedDailyMissionData.Param>();
        var dailyMissionClearData = ServerData.instance.dailyMissionClearData;
        foreach(Param param in this.param)
        {
            // Example: with A (prev 0), B (prev A) and C (prev B) and only A cleared, the result
            // is B; with nothing cleared it is A alone.
            if (param.prevMissionId == 0)
            {
                if (!dailyMissionClearData.checkClear(param.missionId))
                {
                    currentList.Add(param);
                    continue;
                }
            }

            // A cleared root mission also reaches this check and fails its first half, so it is
            // not added; isShow is not applied anywhere in this method.
            if (!dailyMissionClearData.checkClear(param.missionId) && dailyMissionClearData.checkClear(param.prevMissionId))
            {
                currentList.Add(param);
            }
        }

        return currentList;
    }
}
