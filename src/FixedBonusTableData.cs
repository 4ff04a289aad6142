/*
 * Holds bonus tables as named sheets, each a list of reward rows with a category id, item id,
 * amount and rate. A sheet is found by name, and UnityException is thrown when no sheet matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：ボーナス
/// </summary>
public class FixedBonusTableData : ScriptableObject
{
    public enum CategoryIdDefine
    {
        /// <summary>
        /// CHARACTOR takes the implicit value 1 after NONE, and no member has the value 2.
        /// </summary>
        NONE = 0,           //!< なし
        CHARACTOR,          //!< カード
        ITEM = 3,           //!< アイテム
        SEED = 4,           //!< 苗木
    }

    /// <summary>
    /// シート単位
    /// </summary>
    [Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }
    [Serializable]
    public class Param
    {
        /// <summary>
        /// Stored as a plain int, so a value outside CategoryIdDefine loads without error.
        /// </summary>
        public int categoryId;
        public int itemId;
        public int value;
        public float rate;

        public Param() { }
    }

    /// <summary>
    /// シート群
    /// </summary>
    public List<Sheet> sheets = new List<Sheet>();

    /// <summary>
    /// テーブル名
    /// </summary>
    /// <returns>シート単位</returns>
    /// <param name="tableName">TableName.</param>
    public FixedBonusTableData.Sheet findFromTableName(string tableName)
    {
        for (int i = 0; i < this.sheets.Count; i++)
        {
            if (this.sheets[i].name == tableName)
            {
                return this.sheets[i];
            }
        }

        throw new UnityException("Can't find bonusTable entity from tableName : " + tableName);
    }
}
