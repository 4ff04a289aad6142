/*
 * Chooses a pivot character with m_Pivot, then runs a circle selection centred on the pivot's
 * index and the base single-damage routine. If no pivot is found, it plays the ineffective result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill4019 : SkillOnceDamage 
{
	public TargetSelectLargeAT m_Pivot;
	protected override IEnumerator runImpl()
	{
		m_Pivot.skill = this;
		yield return StartCoroutine(m_Pivot.select()); // ピボット選択
		BattleChara pivotChara = m_Pivot.getTarget();
		if(pivotChara == null)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		BattleCharaIndex index = new BattleCharaIndex(pivotChara);
		TargetSelectIndexMultiCircleSelect multiSelector = selector as TargetSelectIndexMultiCircleSelect;
		yield return StartCoroutine(multiSelector.select(index));
		yield return StartCoroutine(base.runImpl());
	}
}
