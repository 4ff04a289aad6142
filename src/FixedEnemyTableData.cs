/*
 * Stores enemy decks grouped into named sheets, each deck holding an ID, a name, a leader position
 * and card IDs. findFromTableName returns a sheet by exact name and throws if none matches, and a
 * sheet's getRandom picks one of its decks uniformly. findFromStageId instead walks FixedData's
 * world table through the area and stage tables to reach the enemy sheet of the stage.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エネミーデータ
/// </summary>
public class FixedEnemyTableData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Sheet
	{
		public	string			name		= string.Empty;
		public	List<Param>		list		= new List<Param>();

		public Param	getRandom()
		{
			// The int overload of Random.Range excludes its upper bound, so r runs from 0 to count
			// minus 1; for example, 3 rows give 0, 1 or 2. With an empty list r is 0 and list[0]
			// throws.
			int	r	= Random.Range( 0, list.Count );
			return list[ r ];
		}

		/// <summary>
		/// indexアクセサ
		/// </summary>
		public Param this[int index]
		{
			get
			{
				return list[ index ];
			}
		}
		
		/// <summary>
		/// シートの長さ
		/// </summary>
		public int count
		{
			get
			{
				return list.Count;
			}
		}

	}
	[System.Serializable]
	public class	Param
	{
		public int 	 deckId				= 0;		// デッキID
		public string deckName;		// デッキ名称
		public int	 leaderIndex		= 0;		// リーダー位置(0～4)
		public int[] cardId;

	}
	public List<Sheet>		sheets		= new List<Sheet>();

	////////////////////////////////////////
	//	操作

	/// <summary>
	/// エネミーテーブルシート検索
	/// </summary>
	/// <param name="tableName"></param>
	/// <returns></returns>
	public	Sheet	findFromTableName( string tableName )
	{
		for( int i = 0; i < sheets.Count ; i++ )
		{
			if ( sheets[i].name == tableName )
			{
				return sheets[i];
			}
		}

		// Unlike the level and priority tables, an unknown name throws here instead of returning
		// null.
		throw new UnityException ( "Can't find enemyTable entity from tableName : " + tableName );
	}

	/// <summary>
	/// ステージIDからエネミーテーブルシート検索
	/// </summary>
	/// <param name="worldId"></param>
	/// <param name="areaId"></param>
	/// <param name="stageId"></param>
	/// <returns></returns>
	public	static Sheet	findFromStageId( int worldId, int areaId, int stageId )
	{
		// Reads worldData through FixedData's property, so a DLC world table is searched when one
		// is loaded.
		FixedBattleWorldData 				worldTE	= FixedData.instance.worldData;
		FixedBattleWorldData.Param           worldP	= worldTE.findFromWorldId( worldId );
		FixedBattleAreaData.Sheet   		areaTE	= worldP.areaTableEntity;
		FixedBattleAreaData.Param            areaP	= areaTE.findFromAreaId( areaId );
		FixedBattleStageData.Sheet         stageTE	= areaP.stageTableEntity;
		FixedBattleStageData.Param         stageP	= stageTE.findFromStageId( stageId );
		return                           stageP.enemyTableEntity;
	}
}
