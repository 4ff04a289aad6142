using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユーザーレベル固定データEntity
/// </summary>
public class FixedUserLevelData : ScriptableObject
{
    /// <summary>
    /// ユーザーレベル固定データ
    /// </summary>
	public List<Param> param = new List<Param>();
	
	/// <summary>
	/// 指定した現在のレベルのユーザーレベル固定エンティティを取得する
	/// </summary>
	/// <param name="i_CurrentLv">現在のレベル</param>
	/// <returns>Param</returns>
	public Param findFromCurrentLv(int i_CurrentLv)
	{
	    // Levels above the server-side maximum are clamped to it, so the table must contain a row
	    // for maxUserLv. The recursion stops because the maximum is never above itself.
	    if(i_CurrentLv > getMaxLv()) {
	        // 現在のレベルが最大値を上回っていたら、最大値を返す
	        return findFromCurrentLv(getMaxLv());
	    }
		// A level that has no row, including zero or a negative level, throws.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].level == i_CurrentLv) {
				return param[i];
			}
		}
		throw new UnityException("Level is not found : level > " + i_CurrentLv);
	}
	
	/// <summary>
	/// 指定した現在の経験値から、現在のレベルを取得する
	/// </summary>
	/// <param name="i_Exp">経験値</param>
	/// <returns>Lv</returns>
	public int getCurrentLv(int i_Exp)
	{
	    // Level 1 is returned when no row's exp is at or below i_Exp.
	    int lv = 1;
	    
		// The table must be sorted by ascending exp because the loop stops at the first row that
		// exceeds i_Exp. With rows at 0, 100 and 250, an i_Exp of 120 gives the level of the 100
		// row.
		for (int i = 0; i < param.Count; i++) {
		    if (param[i].exp <= i_Exp) {
		        lv = param[i].level;
		    } else {
		        break;
		    }
		}
		if( getMaxLv() < lv )	lv = getMaxLv();
		
	    return lv;
	}

	/// <summary>
	/// 指定した現在のレベルから、次のレベルまでの必要経験値を取得する
	/// </summary>
	/// <param name="i_CurrentLv">現在のレベル</param>
	/// <returns>レベルアップまでの必要経験値</returns>
	public int getNextLvUpExp(int i_CurrentLv)
	{
		// すでに最高レベルに達している。
		if (i_CurrentLv >= getMaxLv()) {
		    return 0;
		}
		
	    // The gap between consecutive rows: with rows at 100 and 250 the result is 150.
	    return findFromCurrentLv(i_CurrentLv + 1).exp - findFromCurrentLv(i_CurrentLv).exp;
	}
	
	/// <summary>
	/// 指定した現在の経験値と、レベルから、次のレベルまでの必要経験値を取得する
	/// </summary>
	/// <param name="i_CurrentExp">現在の経験値</param>
	/// <param name="i_Lv">レベル</param>
	/// <returns>レベルアップまでの必要経験値</returns>
	public int getNextLvUpExp(int i_CurrentExp, int i_Lv)
	{
		// すでに最高レベルに達している。
		if (getMaxLv() <= i_Lv) {
		    return 0;
		}
		
	    // The next level's threshold minus the current exp: 250 - 120 = 130. The result is not
	    // clamped at zero.
	    int exp = findFromCurrentLv(i_Lv + 1).exp - i_CurrentExp;
	    return exp;
	}
	
	/// <summary>
	/// 指定したレベルから経験値を取得する
	/// </summary>
	/// <param name="i_Lv">レベル</param>
	/// <returns>必要経験値</returns>
	public int getExp(int i_Lv)
	{
	    return findFromCurrentLv(i_Lv).exp;
	}
	
	/// <summary>
	/// 最大レベルを取得する
	/// </summary>
	/// <returns>最大レベル</returns>
	public int getMaxLv()
	{
		// The cap comes from server config, not from this table, so the two must stay in step.
		return calvonor.SingletonMono<ServerData>.instance.configData.maxUserLv;
	}
	
	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param 
    {
		/// <summary>
		/// レベル
		/// </summary>
		public int level;

		/// <summary>
		/// 必要経験値
		/// </summary>
		public int exp;
		
		/// <summary>
		/// デッキコスト上限値
		/// </summary>
		public int deckCost;

		/// <summary>
		/// スタミナの上限値
		/// </summary>
		public int staminaCap;
	}
}
