/*
 * Daily variant of cleared-mission tracking, with all behaviour inherited from the base.
 */
using System;
using calvonor;

[System.Serializable]
public class DailyMissionClearData : MissionClearBase
{
    public DailyMissionClearData()
    {
    }

    public DailyMissionClearData(DbMissionAchievementData[] data)
		: base(data)
    {
    }
}
