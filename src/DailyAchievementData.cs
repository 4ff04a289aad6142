/*
 * Daily variant of the achievement data; the row-based constructor passes all three inputs to the
 * base class.
 */
using UnityEngine;
using calvonor;

[System.Serializable]
public class DailyAchievementData : AchievementBase
{

    public DailyAchievementData()
    {
        this.loginNum = 0;
    }

	public DailyAchievementData(DbMissionData missionDatas, DbHarvestHistoryData[] growthDatas, DbClearData[] clearDatas)
		: base(missionDatas, growthDatas, clearDatas)
	{
	}

}
