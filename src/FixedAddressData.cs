/*
 * Holds URL definitions as a list of define name and address pairs and looks one up by define
 * name. The lookup is a linear scan that returns the first match and throws UnityException when
 * none exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：url
/// </summary>
public class FixedAddressData : ScriptableObject
{
    /// <summary>
    /// URL定義
    /// </summary>
    [Serializable]
    public class Param
    {
        public string defineName;
        public string address;

        public Param(){}
    }

    // スクリプタブルを使うとInspector上で定義したリストが反映されない。
    // シリアライズをつけると干渉してくるので、fieldで普通のフィールドとして定義する。
    public List<Param> param = new List<Param>();

	/// <summary>
	/// defineNameから検索
	/// </summary>
	/// <returns>パラメータ</returns>
	/// <param name="defineName">defineName.</param>
	public FixedAddressData.Param findFromDefineName(string defineName)
	{
		// Duplicate define names resolve to the earliest entry in list order.
		for (int i = 0; i < this.param.Count; i++)
		{
			if (this.param[i].defineName == defineName)
			{
				return this.param[i];
			}
		}

		throw new UnityException("Can't find AddressData entity from defineName : " + defineName);
	}
}
