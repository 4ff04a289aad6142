using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーティートラック固定データEntity
/// </summary>
public class FixedPartytrackData : ScriptableObject
{
    //シートデータ
    public List<Sheet> sheets = new List<Sheet>();
    
    /// <summary>
    /// Reads only the first sheet, so other sheets are ignored. An empty sheets list or an index
    /// past the end throws.
    /// </summary>
    public int this[int index] {
        get { 
          Sheet sheet = sheets[0];
          return sheet.list[index].eventId;
        }
    }
	
    /// <summary>
    /// Sheet
    /// </summary>
	[System.Serializable]
    public class Sheet
    {
        //シート名
        public string name = string.Empty;

		/// <summary>
		/// パラメータリスト
		/// </summary>
		public List<Param> list = new List<Param>();
    }
    
    /// <summary>
    /// Param
    /// </summary>
	[System.Serializable]
	public class Param
	{
		public int eventId;
	}
}
