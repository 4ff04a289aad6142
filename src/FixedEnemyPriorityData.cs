/*
 * Stores enemy priority rows grouped into named sheets. findFromTableName returns a sheet by exact
 * name, and the sheet's find returns the first row with a given deckId together with its priority
 * array. Both searches are linear scans that return null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージのエネミープライオリティデータ
/// </summary>
public class FixedEnemyPriorityData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Sheet
	{
		public	string					name		= string.Empty;
		public	List<Param>				list		= new List<Param>();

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

		/// <summary>
		/// デッキIDからデータ検索（遅い）
		/// </summary>
		/// <param name="deckId"></param>
		/// <returns></returns>
		public	Param	find( int deckId )
		{
			for( int i = 0; i < list.Count; i++ )
			{
				if ( list[i].deckId == deckId ) {
					return list[i];
				}
			}

			return null;
		}
	}
	[System.Serializable]
	public class	Param
	{
		public int       deckId			    = 0;
		public int[]	 priority;
	}
	public List<Sheet>		sheets		= new List<Sheet>();

	////////////////////////////////////////
	//	操作
	
	/// <summary>
	/// テーブルデータ検索
	/// </summary>
	/// <param name="tableName"></param>
	/// <returns></returns>
	public	Sheet	findFromTableName( string tableName )
	{
		for( int i = 0; i < sheets.Count ; i++ )
		{
			// The name comparison is exact and case-sensitive; an unknown name returns null
			// instead of throwing, unlike FixedEnemyTableData.findFromTableName.
			if ( sheets[i].name == tableName )
			{
				return sheets[i];
			}
		}

		return null;
	}
}
