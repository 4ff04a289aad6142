/*
 * Holds world rows that each name an area table, and finds a row by world id with a linear scan
 * that throws UnityException on a miss. areaTableEntity resolves the named area table through
 * FixedData on every read. isLastWorld and isInvalid run the same check, and both return true
 * exactly when no row carries the given id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：ワールド
/// </summary>
public class FixedBattleWorldData : ScriptableObject
{
	/// <summary>
	/// パラメータ
	/// </summary>
    [Serializable]
	public class Param
	{
		public int worldId;
		public string areaTable;
		public string worldName;
		public string description;

		public Param(){
		}

        public FixedBattleAreaData.Sheet areaTableEntity
        {
            get
            {
                // Not cached, so changes to FixedData's area data show on the next read; a table
                // name with no matching sheet throws.
                var battleAreaData = FixedData.instance.areaData;
                return battleAreaData.findFromAreaTableName(areaTable);
            }
        }
	}

	// スクリプタブルを使うとInspector上で定義したリストが反映されない。
	// シリアライズをつけると干渉してくるので、fieldで普通のフィールドとして定義する。
	public List<Param> param = new List<Param>();

	/// <summary>
	/// ワールドIDから検索
	/// </summary>
	/// <returns>パラメータ</returns>
	/// <param name="worldId">World identifier.</param>
	public FixedBattleWorldData.Param findFromWorldId(int worldId)
	{
		for (int i = 0; i < this.param.Count; i++) 
		{
			if (this.param [i].worldId == worldId) 
			{
				return this.param [i];
			}
		}

		throw new UnityException("Can't find world entity from worldId : " + worldId);
	}

    /// <summary>
    /// 作成済みのワールドかどうか
    /// </summary>
    public bool isLastWorld(int i_World)
    {
        // Example: with worlds 1 and 2 defined, isLastWorld(3) is true and isLastWorld(2) is
        // false.
        for (int i = 0; i < param.Count; i++)
        {
            if (param[i].worldId == i_World)
            {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// ワールドが無効かどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is invalid the specified worldId; otherwise, <c>false</c>.</returns>
	public bool isInvalid(int worldId)
	{
		for (int i = 0; i < param.Count; i++) 
		{
			if (param[i].worldId == worldId) {
				return false;
			}
		}

		return true;
	}
}
