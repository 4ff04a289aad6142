/*
 * Tracks which mission ids have been cleared in a list; additions are deduplicated, while a
 * database reload replaces the whole list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using calvonor;

[System.Serializable]
public class MissionClearBase
{
    [SerializeField]
    protected List<int> m_ClearMissionData;

    public MissionClearBase()
    {
        this.m_ClearMissionData = new List<int>();
    }

    public MissionClearBase(DbMissionAchievementData[] data)
    {
        this.regenerateDbData(data);
    }

    /// クリアデータ取得
    public List<int> clearData {  get { return m_ClearMissionData;} }

    /// 受取済みか確認
    public bool checkClear(int i_MissionId){
        foreach (int missionId in m_ClearMissionData)
        {
            if(missionId == i_MissionId){
                return true;
            }
        }
        return false;
    }

    /// クリア済みミッションに追加
    /// @param int i_MissionId クリア済みミッションId
    /// @return bool クリア済みデータに保存済みならfalse
    public bool addClearMission( int i_MissionId ){

        // Keeps ids unique: adding 7 twice returns true and then false, and stores 7 once.
        if(this.checkClear(i_MissionId)){
            return false;
        }
        this.m_ClearMissionData.Add( i_MissionId );
        return true;
    }
    
    /// DBデータに上書く
    public void regenerateDbData( DbMissionAchievementData[] data){
        // A fresh list is built, dropping any ids added locally; duplicate ids in the input are
        // kept.
        m_ClearMissionData = new List<int>();
        foreach(var d in data){
            m_ClearMissionData.Add(d.mission_entity_id);
        }
    }
}
