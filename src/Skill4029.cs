/*
 * Copies the actor's move directions into the circle selector's top and top-right switch arrays,
 * then selects. It runs the base single damage, or the ineffective result when nothing is hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// ジャック・オ・ランタン
public class Skill4029 : SkillOnceDamage
{
	protected override IEnumerator runImpl()
	{
		TargetSelectIndexMultiCircleSelect multiSelector = selector as TargetSelectIndexMultiCircleSelect;
		multiSelector.m_SwitchTop 		= (bool[]) actor.moves.Clone();
		multiSelector.m_SwitchTopRight 	= (bool[]) actor.moves.Clone();
		yield return StartCoroutine(selector.select());
		if(multiSelector.getTargetList().Count <= 0)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		yield return StartCoroutine(base.runImpl());
	}
}
