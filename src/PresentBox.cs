/*
 * Keeps the user's presents in a list and merges database rows into it by present id.
 */
using System.Collections.Generic;
using calvonor;

public class PresentBox
{
    public List<Present> presentList;

    /// コンストラクタ
    public PresentBox()
    {
        this.presentList = new List<Present>();
    }
    
    /// コンストラクタ
    public PresentBox( DbPresentData[] data )
    {
        this.presentList = new List<Present>();
        foreach (DbPresentData db in data)
        {
            Present p = new Present(db);
            presentList.Add(p);
        }
    }

    /// 所持しているプレゼント数
    public int notReceiveNum
    {
        get{
            // This is simply the list length.
            return presentList.Count;
        }
    }
    
    /// DBデータをもとにデータを更新
    public void applyDbData(DbPresentData data)
    {
        // Updates the first present with the same id and stops; otherwise the row is appended, so
        // repeated calls do not duplicate an id already held.
        foreach(Present present in presentList){
            if(present.presentId == data.present_id){
                present.applyDbData(data);
                return;
            }
        }
        Present p = new Present(data);
        presentList.Add(p);
    }

	/// DBデータをもとにデータを更新
	public void applyDbData(DbPresentData[] data)
	{
		foreach(DbPresentData db in data){
            this.applyDbData(db);
		}
	}
}
