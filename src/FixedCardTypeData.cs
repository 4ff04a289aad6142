/*
 * Holds card type rows with a name and a color name, and finds one by type id, throwing
 * UnityException when no row has that id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：カードタイプ
/// </summary>
public class FixedCardTypeData : ScriptableObject
{
    /// <summary>
    /// パラメータ
    /// </summary>
    [Serializable]
    public class Param
    {
        public int typeId;
        public string name;
        public string colorName;

        public Param(){
        }
    }

    // スクリプタブルを使うとInspector上で定義したリストが反映されない。
    // シリアライズをつけると干渉してくるので、fieldで普通のフィールドとして定義する。
    public List<Param> param = new List<Param>();

    /// <summary>
    /// タイプIDから検索
    /// </summary>
    /// <param name="i_TypeId"></param>
    /// <returns></returns>
    public FixedCardTypeData.Param findFromTypeId(int i_TypeId)
    {
        // The loop variable is a local that shares its name with the field; the collection
        // iterated is the field list, and the first match in list order is returned.
        foreach (FixedCardTypeData.Param param in param)
        {
            if (param.typeId == i_TypeId)
            {
                return param;
            }
        }

        throw new UnityException("TypeData Not Found : TypeId >" + i_TypeId);
    }
}
