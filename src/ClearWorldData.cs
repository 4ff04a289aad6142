/*
 * Holds one world's id and its list of per-area clear data, searched linearly by area id.
 */
using System.Collections.Generic;
using calvonor;

[System.Serializable]
public class ClearWorldData
{
    /// ID
    public int id;
	
	/// エリアごとのクリア状態
	public List<ClearAreaData> areaList;
	
    /// コンストラクタ
    public ClearWorldData()
    {
        this.areaList = new List<ClearAreaData>();
    }

    /// コンストラクタ
    public ClearWorldData( DbClearData data )
    {
        this.areaList = new List<ClearAreaData>();
		// Building from a row already adds that row's area, so a following findAreaData for the
		// same area id finds it.
		this.setDbData( data );
    }
    
    /// 指定エリアのデータを見つける
	public ClearAreaData findAreaData(int i_AreaId)
	{
		foreach (ClearAreaData clearAreaData in this.areaList)
		{
			if (clearAreaData.id == i_AreaId){ return clearAreaData; }
		}
		return null;
	}
	
	/// バトルデータを登録
	public void setDbData( DbClearData data )
	{
		this.id = data.world_id;
		this.areaList.Add( new ClearAreaData( data ) );
	}
}
