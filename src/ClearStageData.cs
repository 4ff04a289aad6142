/// <summary>
/// Holds one stage's clear state and achievement flags, filled from a database row.
/// </summary>
[System.Serializable]
public class ClearStageData
{ 
    /// ID
    public int id;

	/// クリアしているか
	public int state;
	
	/// すべての敵を倒したか
	public bool isAchievedKillAll;
	
	/// 王だけを倒したか
	public bool isAchievedKillKing;
	
    /// 王を捕獲したか
	public bool isAchievedCapture;

    /// ステイルメイトを達成したか
    public bool isAchievedStalemate;

    /// コンストラクタ
    public ClearStageData() { }

    /// コンストラクタ
    public ClearStageData( DbClearData data )
	{
		this.id = data.stage_id;
		
		// State is stored as a plain int: 0 for a new stage, otherwise 1 with no wins and 2 with
		// at least one.
		if( data.is_new )
		{
			this.state = 0;
		}
        else
        {
			this.state = ( ( data.win_count == 0 ) ? 1 : 2 );
		}
		
		this.isAchievedKillAll = data.is_achieved_kill_all;
		this.isAchievedKillKing = data.is_achieved_kill_king;
		this.isAchievedCapture = data.is_achieved_capture;
		this.isAchievedStalemate = data.is_achieved_stalemate;
	}
}
