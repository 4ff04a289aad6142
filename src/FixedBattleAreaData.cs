/*
 * Holds area tables as named sheets, each a list of area rows that name a stage table and carry a
 * stage type and a three-part key. Sheets are found by table name and rows by area id. A row's
 * stage table is resolved through FixedData on every read of stageTableEntity.
 * findReleasedAreaFromClearKey decides which areas open after a stage is cleared: normal areas by
 * list order, special areas by their key. Missing names or ids throw UnityException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：　エリア
/// </summary>
public class FixedBattleAreaData : ScriptableObject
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
		/// エリアIDから検索
		/// </summary>
		/// <returns>パラメータ</returns>
		/// <param name="i_AreaId"></param>
		public FixedBattleAreaData.Param findFromAreaId(int i_AreaId)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].areaId == i_AreaId)
                {
                    return list[i];
                }
            }

			throw new UnityException ("Can't find area entity from areaId : " + i_AreaId);
        }

        /// <summary>
        /// 通常エリアとして存在しないかどうか
        /// </summary>
        public bool isLastNormalArea(int i_AreaId)
        {
            // The literal 0 is taken as the normal stage type here; the method returns true when
            // no row has this area id with that type, including on an empty list.
            int normalStageType = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].areaId == i_AreaId && list[i].stageType == normalStageType)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// クリアキーからステージ情報の検索
        /// </summary>
        /// <returns>ステージに紐づくエリアパラメータ群</returns>
        /// <param name="i_WorldId"></param>
        /// <param name="i_AreaId"></param>
        /// <param name="i_StageId"></param>
        public List<FixedBattleAreaData.Param> findReleasedAreaFromClearKey(int i_WorldId, int i_AreaId, int i_StageId)
        {
            var searchedAreaList = new List<FixedBattleAreaData.Param>();

            int worldIndex = 0;
            int areaIndex = 1;
            int stageIndex = 2;

            for (int i = 0; i < list.Count; i++)
            {
                FixedBattleAreaData.Param param = list[i];
                switch((GlobalDefine.StageType) param.stageType)
                {
                    case GlobalDefine.StageType.NORMAL:
                        // A normal area is released by the row just before it in list order, so
                        // the first row can never be released this way.
                        int prevIndex = i -1;
                        if (prevIndex < 0)
                        {
                            continue;
                        }

                        FixedBattleAreaData.Param prevParam = list[prevIndex];
                        if (prevParam.areaId != i_AreaId)
                        {
                            continue;
                        }
                        // isLastStage returns true when the next stage id is absent from the
                        // previous area's stage table. Example: the previous row is area 2 with
                        // stages 1 to 5, and a clear of area 2 stage 5 checks stage 6, finds none
                        // and releases this row.
                        if (prevParam.stageTableEntity.isLastStage(i_StageId + 1))
                        {
                            searchedAreaList.Add(param);
                        }
                        break;
                    case GlobalDefine.StageType.SPECIAL:
                        // Special areas must match the cleared world, area and stage exactly
                        // through key[0], key[1] and key[2]; rows of any other stage type are
                        // never added.
                        if (param.key[worldIndex] == i_WorldId && param.key[areaIndex] == i_AreaId && param.key[stageIndex] == i_StageId)
                        {
                            searchedAreaList.Add(param);
                        }
                        break;
                }
            }

            return searchedAreaList;
        }
    }
    [Serializable]
    public class Param
    {
        public int areaId;
        public string areaName;
        public string stageTable;
        public int stageType;
        public int bgId;
        public int bgm;
        public int[] key;
        public string description;

		public Param(){}

        /// <summary>
        /// ステージテーブルエンティティ
        /// </summary>
        public FixedBattleStageData.Sheet stageTableEntity
        {
            // Resolved on each read with no caching, and throws through findFromStageTableName if
            // the name matches no sheet.
            get
            {
                var battleStageData = FixedData.instance.getAllStageData();
                return battleStageData.findFromStageTableName(stageTable);
            }
        }
    }

    /// <summary>
    /// シート群
    /// </summary>
    public List<Sheet> sheets = new List<Sheet>();

	/// <summary>
	/// エリアテーブル名から検索
	/// </summary>
	/// <returns>シート単位</returns>
	/// <param name="areaTableName">AreaTableName.</param>
	public FixedBattleAreaData.Sheet findFromAreaTableName(string areaTableName)
	{
		for (int i = 0; i < this.sheets.Count; i++)
		{
			if (this.sheets[i].name == areaTableName)
			{
				return this.sheets[i];
			}
		}

		throw new UnityException("Can't find area entity from areaTableName : " + areaTableName);
	}
}
