using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// レベルカーブデータ
/// </summary>
public class FixedLevelCurveData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Param
	{
		public int              curveId             = 0;		// カーブID;
		/// <summary>
		/// Indexed directly by level. Index 0 is unused by getCurrentLevel, whose result is at
		/// least 1.
		/// </summary>
		public int[]	        totalExp;						// それぞれのレベルの合計獲得経験値
	}
	public List<Param>		param		= new List<Param>();

	////////////////////////////////////////
	//	操作

	/// <summary>
	/// パラメータ検索
	/// </summary>
	/// <param name="curveId"></param>
	/// <returns></returns>
	public	Param	findParam( int curveId )
	{
		for( int i = 0; i < param.Count; i++ )
		{
			if ( param[i].curveId == curveId )
			{
				return param[i];
			}
		}

		throw new UnityException("Can't find curve data from id : " + curveId);
	}

	/// <summary>
	/// 指定またはMaxレベル値を指定した時の経験値を取得
	/// </summary>
	/// <param name="curveId"></param>
	/// <param name="lv"></param>
	/// <returns></returns>
	public int	getExp( int curveId, int lv, int maxLv )
	{
		Param	param	= findParam( curveId );

		// オーバー時はMaxを返す
		if ( lv  > maxLv )
		{
			// No lower bound is applied, and a level past the end of the array throws.
			lv	= maxLv;
		}

		return	param.totalExp[lv];
	}
	
	/// <summary>
	/// 現在の経験値から現在のレベルを検索する
	/// </summary>
	/// <param name="curveId"></param>
	/// <param name="exp"></param>
	/// <param name="maxLv"></param>
	/// <returns></returns>
	public int	getCurrentLevel( int curveId, int exp, int maxLv )
	{
		Param	param	= findParam( curveId );

		int		level	= 1;

		// Zero exp returns level 1 without scanning the curve.
		if ( exp == 0 )
		{
			return level;
		}

		for( int i = 0; i < param.totalExp.Length; i++ )
		{
			if ( param.totalExp[i] <= exp )
			{
				// Relies on totalExp rising with level, so the last entry at or below exp wins.
				// For example, with {0,0,10,30} and exp 15, the result is 2.
				level	= i;
				
				if ( maxLv <= level )
				{
					// Stops once maxLv is reached, so the result never goes past maxLv.
					break;
				}
			}
		}
		
		return	level;
	}

	/// <summary>
	/// 次のレベルまでに必要な経験値を計算する
	/// </summary>
	/// <param name="curveId"></param>
	/// <param name="currentLv"></param>
	/// <param name="currentExp"></param>
	/// <returns></returns>
	public int	getNextLvUpExp( int curveId, int currentLv, int currentExp, int maxLv )
	{
		// Lvがカンスト済みなら0を返す
		if ( currentLv == maxLv )
		{
			// Only an exact match counts as capped; a level above maxLv still goes on to the
			// lookup.
			return	0;
		}

		// 次のレベルになるのに必要な経験値
		int	nextLvExp = getExp( curveId, currentLv + 1, maxLv );

		// 次のレベルになるための値
		return   nextLvExp - currentExp ;
	}
}
