/*
 * Heals only when the character at the deck's target index is dead, restoring each target to full
 * HP; otherwise it plays the ineffective result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 卍丸
public class Skill6012 : SkillHPUp 
{
	protected override IEnumerator runImpl()
	{
		BattleChara attackTarget = battleController.getExistCardData(actor.deck.targetIndex);
		if(attackTarget.condition != BattleDefine.Condition.DEAD)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		yield return StartCoroutine(base.runImpl());
	}
	public override int calcUpHP(BattleChara target)
	{
		return target.maxHp - target.hp;
	}
}
