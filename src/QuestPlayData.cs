/*
 * Records the last played world, area and stage, plus the new-area and old-event id lists.
 * Defaults are the first stage of the first area and world, with the effect already marked as
 * shown.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class QuestPlayData
{
    /// 最後に遊んだワールド
	public int lastPlayWorldId;
	
	/// 最後に遊んだエリア
	public int lastPlayAreaId;
	
	/// 最後に遊んだステージ
	public int lastPlayStageId;
    
	/// 新規開放したエリアIDリスト
    public List<int> newAreaIdList;
	
    /// 古いイベントクエストのIDリスト
    public List<int> oldEventIdList;

	/// エフェクトを演出したかどうか
	public bool isDoneEffect;

    public QuestPlayData()
    {
        this.lastPlayWorldId = 1;
        this.lastPlayAreaId = 1;
        this.lastPlayStageId = 1;
        this.newAreaIdList = new List<int>();
        this.oldEventIdList = new List<int>();

		this.isDoneEffect = true;
    }
    
}
