using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：技定義
/// </summary>
public class FixedMoveData : ScriptableObject
{
	/// <summary>
	/// 技パラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();

	/// <summary>
	/// IDから技エンティティを取得する
	/// </summary>
	/// <returns>技エンティティ</returns>
	/// <param name="moveId">技ID</param>
	public Param findFromMoveId(int moveId)
	{
		// Returns the first matching row, so a duplicate moveId is shadowed by the earlier one. An
		// id that is not in the table throws instead of returning null.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].moveId == moveId) {
				return param[i];
			}
		}
		throw new UnityException("Can't find moves entity from id : " + moveId);
	}

	/// <summary>
	/// 技固定パラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// 技ID
		/// </summary>
		public int moveId;

		/// <summary>
		/// 単体処理フラグ
		/// 必要であれば、技対象範囲対応
		/// </summary>
		public bool[] value;
	}
}
