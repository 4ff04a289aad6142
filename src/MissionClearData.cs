/*
 * Standard cleared-mission tracking, with all behaviour inherited from the base.
 */
using System;
using calvonor;

[System.Serializable]
public class MissionClearData : MissionClearBase
{
    public MissionClearData()
    { }

    public MissionClearData(DbMissionAchievementData[] data)
		: base(data)
    {
    }
}
