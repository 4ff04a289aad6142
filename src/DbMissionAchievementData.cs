/*
 * Two plain records: one holds a mission entity id, the other three int counters.
 */
using UnityEngine;

public class DbMissionAchievementData 
{
    public int mission_entity_id;
}

public class DbMissionData
{
    public int hybrid_count;
    public int sell_count;
    public int login_count;
}
