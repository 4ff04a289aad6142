using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッション報酬固定データEntity
/// </summary>
public class FixedMissionRewardData : ScriptableObject
{
	/// <summary>
	/// 報酬パラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();
	
	/// <summary>
	/// 指定されたRewardIdのパラメータを取得する
	/// </summary>
	/// <returns>Param</returns>
	/// <param name="i_RewardId">報酬ID</param>
	public Param findFromRewardId(int i_RewardId)
	{
		// Linear search that returns the first row whose RewardId matches, so a later duplicate is
		// never reached. An unknown id throws rather than returning null.
		foreach (var entity in param) {
		    if (entity.RewardId == i_RewardId)	{
		        return entity;
		    }
		}
		throw new UnityException("Reward Data Not Found : RewardId > " + i_RewardId);
	}
	
	/// <summary>
	/// Param
	/// </summary>
	[System.Serializable]
	public class Param
	{
		public int RewardId;
		public int[] categoryId;
		public int[] itemId;
		public int[] itemNum;
	}
}
