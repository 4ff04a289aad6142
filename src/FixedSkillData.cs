using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：技定義
/// </summary>
public class FixedSkillData : ScriptableObject
{
	/// <summary>
	/// 技パラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();

	/// <summary>
	/// スキルIDから技エンティティを取得する
	/// </summary>
	/// <returns>技エンティティ</returns>
	/// <param name="skillId">スキルID</param>
	public Param findFromSkillId(int skillId)
	{
		// Returns the first row with this skillId, so a duplicate id is unreachable. An undefined
		// id throws rather than returning null.
		for (int i = 0; i < param.Count; i++) {
			if (param[i].skillId == skillId) {
				return param[i];
			}
		}
		throw new UnityException("Can't find skill entity from id : " + skillId);
	}

	/// <summary>
	/// 技固定パラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// スキルID
		/// </summary>
		public int skillId;

		/// <summary>
		/// 参照ID
		/// </summary>
		public int referenceId;

		/// <summary>
		/// タイミング
		/// </summary>
		public int timing;

		/// <summary>
		/// 優先度
		/// </summary>
		public int priority;

		/// <summary>
		/// 効果
		/// </summary>
		public int[] effect;

		/// <summary>
		/// スキル名
		/// </summary>
		public string skillName;

		/// <summary>
		/// コスト
		/// </summary>
		public int cost;

		/// <summary>
		/// 説明文
		/// </summary>
		public string description;
	}
}
