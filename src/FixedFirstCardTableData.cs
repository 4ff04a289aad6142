/*
 * Picks a card ID by a weighted random draw over its rows, using each row's rate as its weight.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 初回付与カードデータ
/// </summary>
public class FixedFirstCardTableData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Param
	{
		public int   cardID                 = 0;
		public int	 rate   				= 0;
	}
	public List<Param>		param		= new List<Param>();

	////////////////////////////////////////
	//	操作

	/// <summary>
	/// ランダムにカードIDを取得
	/// </summary>
	/// <returns></returns>
	public	int		getCardIdAtRandom()
	{
		// ウェイト総和計算
		int	weightSum = 0;
		
		for( int i = 0; i < param.Count; i++ )
		{
			weightSum += param[i].rate;
		}
		
		// 抽選
		int	randValue = Random.Range( 0, weightSum );
		
		for( int i = 0; i < param.Count; i++ )
		{
			// Example: rates 1 and 3 give weightSum 4. A randValue of 0 drops to -1 at the first
			// row, while values 1 to 3 reach the second row and go negative there.
			randValue -= param[i].rate;
			
			if ( randValue < 0 )
			{
				return param[i].cardID;
			}
		}
		
		// Reached only when no subtraction goes negative, for example when every rate is zero; the
		// first row's card is returned.
		return param[0].cardID;
	}
}
