/*
 * Keeps farm block growth entries in a list, built from database rows and updated in place by
 * block id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GrowthHolder
{
    public List<GrowthData> growthList;
    
    // Constructors
    public GrowthHolder()
    {
        this.growthList = new List<GrowthData>();
    }
    
    /// ローカルDBから復元
    public GrowthHolder(DbFarmData[] datas)
    {
        this.growthList = new List<GrowthData>();
        foreach( DbFarmData data in datas ){
            growthList.Add( new GrowthData(data) );
        }
    }



    /// ブロック番号をもとにGrowthDataを探す
    public GrowthData find(int blockId)
    {
        for(int i = 0; i < this.growthList.Count; i++)
        {
            // Returns the first match, or null when no block has this id.
            if(this.growthList[i].blockId == blockId) return this.growthList[i];
        }
        return null;
    }
    
    /// ローカルDBから復元
    public void applyDbData(DbFarmData data)
    {
        // Updates every entry with a matching block id; a row for an unknown block adds nothing.
        foreach( GrowthData growData in growthList ){
            if( growData.blockId == data.farm_id ){
                growData.applyDbData(data);
            }
        }
    }
}
