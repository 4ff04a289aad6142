/*
 * Pairs a world, area and stage position with a count that starts at zero.
 */
using System;

[System.Serializable]
public class MissionMapData
{
	public int worldId;
	public int areaId;
	public int stageId;
	public int num;

	/// コンストラクタ
	public MissionMapData(int i_WorldId, int i_AreaId, int i_StageId)
	{
		this.worldId = i_WorldId;
		this.areaId = i_AreaId;
		this.stageId = i_StageId;
		this.num = 0;
	}
}
