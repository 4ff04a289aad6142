/*
 * Tracks one farm block's growth state, seed, yielded card, start and end times, restored from a
 * farm database row.
 */
using UnityEngine;
using calvonor;

[System.Serializable]
public class GrowthData
{
    public int blockId;
    public int seedId;
    public int growthLv;
    public int availableCardId;
    public System.DateTime startTime;
    public System.DateTime endTime;

	public bool isPurchased;

    // Constructors
    public GrowthData()
    {
        this.blockId = -1;
        this.growthLv = 0;
    }
    
    public GrowthData(DbFarmData data)
    {
        this.applyDbData(data);
    }


    /// 成長にかかる時間
    public System.TimeSpan waitTimeSpan
    {
        get{
			// Goes negative once the end time has passed.
			System.TimeSpan ts = endTime - TimeManager.instance.now;
            return ts;
        }
    }
    
    /// ローカルDBから復元
    public void applyDbData(DbFarmData data)
    {
        this.seedId = data.seed_entity_id;
        this.blockId = data.farm_id;
        this.availableCardId = data.card_entity_id;
		// The start time is optional and keeps its previous value when absent; the end time is
		// parsed unconditionally.
		if( data.start_at != null )
		{
        	this.startTime = System.DateTime.Parse(data.start_at);
		}
        this.endTime = System.DateTime.Parse(data.end_at);
		this.isPurchased = data.is_purchased;
        // A nonzero seed sets level 1, but the empty flag forces 0 even with a seed, e.g. seed 5
        // and is_empty true gives 0.
        if(this.seedId != 0){
            this.growthLv = 1;
        }
        if( data.is_empty ){
            this.growthLv = 0;
        }
    }


    /// パラメータを取得
    public FixedSeedData.Param param
    {
        get{
			return FixedData.instance.seedData.findFromSeedId(seedId);
        }
    }
}
