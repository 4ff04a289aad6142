/*
 * Stores enemy level rows grouped into named sheets. findFromTableName picks a sheet by exact
 * name, and the sheet's find scans its rows for a deckId to give that deck's level array. Both
 * searches are linear and return the first match, or null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージのエネミーレベルデータ
/// </summary>
public class FixedEnemyLevelData : ScriptableObject {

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
				// If several rows share a deckId, only the first one in list order is ever
				// returned.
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
		public int[]	 level;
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
			if ( sheets[i].name == tableName )
			{
				return sheets[i];
			}
		}

		return null;
	}
}
