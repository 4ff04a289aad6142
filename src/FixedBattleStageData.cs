/*
 * Holds stage tables as named sheets of stage rows, each naming an enemy table and a bonus table
 * that are resolved through FixedData on each read. Lookups go by table name, and by stage id
 * inside a sheet. The three-id lookups walk in turn through world, area table, area, stage table
 * and stage, using FixedBattleWorldData and FixedBattleAreaData. Each step throws UnityException
 * when its key is missing, so a full lookup either returns a row or throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：ステージ
/// </summary>
public class FixedBattleStageData : ScriptableObject
{
	/// <summary>
	/// シート単位
	/// </summary>
    [Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();

		/// <summary>
		/// ステージIDから検索
		/// </summary>
		/// <returns>パラメータ</returns>
		/// <param name="i_StageId"></param>
		public FixedBattleStageData.Param findFromStageId(int i_StageId)
        {
            // A linear scan that returns the first row with the id.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].stageId == i_StageId)
                {
                    return list[i];
                }
            }

			throw new UnityException ("Can't find stage entity from stageId : " + i_StageId);
        }

        /// <summary>
        /// ワールドの最終ステージかどうか
        /// </summary>
        public bool isLastStage(int i_StageId)
        {
            // Returns true when no row in this sheet has the id, so a caller that passes the next
            // stage id learns whether the current stage is the last one; an empty sheet returns
            // true for any id.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].stageId == i_StageId)
                {
                    return false;
                }
            }

            return true;
        }
    }
    [Serializable]
    public class Param
    {
        public int stageId;
        public string stageName;
        public int cost;
        public int enemyLevel;
        public string enemyTable;
        public string bonusTable;
        public int userExp;
        public int cardExp;
        public int water;
        public int manure;
        public int limitation;
        public int achievement;
        public int achievementAll;
        public string description;
        public string remark;
        public int lengthOfDescription;

		public Param(){}

        /// <summary>
        /// 敵テーブルエンティティ
        /// </summary>
        public FixedEnemyTableData.Sheet enemyTableEntity
        {
            get
            {
                // Looked up again on every read from FixedData's enemy table data; nothing is
                // cached on the row.
                var enemyTableData = FixedData.instance.enemyTableData;
                return enemyTableData.findFromTableName(enemyTable);
            }
        }

        /// <summary>
        /// ボーナステーブルエンティティ
        /// </summary>
        public FixedBonusTableData.Sheet bonusTableEntity
        {
            get
            {
                var bonusTableData = FixedData.instance.bonusTableData;
                return bonusTableData.findFromTableName(bonusTable);
            }
        }
    }

    /// <summary>
    /// シート群
    /// </summary>
    public List<Sheet> sheets = new List<Sheet>();

	/// <summary>
	/// ステージテーブル名から検索
	/// </summary>
	/// <returns>シート単位</returns>
	/// <param name="stageTableName">StageTableName.</param>
	public FixedBattleStageData.Sheet findFromStageTableName(string stageTableName)
    {
		for (int i = 0; i < this.sheets.Count; i++) 
		{
			if (this.sheets [i].name == stageTableName) 
			{
				return this.sheets [i];
			}
		}

		throw new UnityException("Can't find stage entity from areaTableName : " + stageTableName);
    }

	/// <summary>
	/// ステージIDから検索
	/// ※本来のfieldListに書き込まれている値から検索する必要がある。
	/// ※ScriptableObjectの性質上取得できない、よって不本意だが代用として
	/// ※Define群から検索を行うこととした
	/// </summary>
	/// <returns>パラメータ</returns>
	/// <param name="worldId">World identifier.</param>
	/// <param name="areaId">Area identifier.</param>
	/// <param name="stageId">Stage identifier.</param>
	public FixedBattleStageData.Param findFromStageId(int worldId, int areaId, int stageId)
	{
		// Example: (1, 2, 3) finds world 1, then its area table sheet, area 2 in that sheet, area
		// 2's stage table sheet, and stage 3 in that sheet; a miss at any step throws from that
		// step's finder.
		var battleWorldData = FixedData.instance.worldData;

		var battleWorldDataEntity = battleWorldData.findFromWorldId(worldId);
		var areaTable = battleWorldDataEntity.areaTableEntity;
		var areaTableEntity = areaTable.findFromAreaId(areaId);
		var stageTable = areaTableEntity.stageTableEntity;
		var stageTableEntity = stageTable.findFromStageId(stageId);

		return stageTableEntity;
	}

	/// <summary>
	/// ステージIDから検索
	/// ※本来のfieldListに書き込まれている値から検索する必要がある。
	/// ※ScriptableObjectの性質上取得できない、よって不本意だが代用として
	/// ※Define群から検索を行うこととした
	/// </summary>
	/// <returns>パラメータ</returns>
	/// <param name="worldId">World identifier.</param>
	/// <param name="areaId">Area identifier.</param>
	/// <param name="stageId">Stage identifier.</param>
	public static FixedBattleStageData.Param findFromId(int worldId, int areaId, int stageId)
	{
		// Follows the same walk as the instance overload; neither overload reads this asset's own
		// sheets, so this static form needs no instance.
		FixedBattleWorldData battleWorldData = FixedData.instance.worldData;

		var battleWorldDataEntity = battleWorldData.findFromWorldId(worldId);
		var areaTable = battleWorldDataEntity.areaTableEntity;
		var areaTableEntity = areaTable.findFromAreaId(areaId);
		var stageTable = areaTableEntity.stageTableEntity;
		var stageTableEntity = stageTable.findFromStageId(stageId);

		return stageTableEntity;
	}
}
