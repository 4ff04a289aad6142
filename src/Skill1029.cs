/*
 * Makes up to m_Count hits, each with a fresh target selection; the loop stops at the first round
 * that finds no target.
 */
using System.Collections;
using UnityEngine;

public class Skill1029 : SkillOnceDamage
{
	public int m_Count;

	public float m_DivideNum;

	public bool m_IsMinimumDamage;

	public float m_MinimumDivideNum;

	protected override IEnumerator runImpl()
	{
		for (int i = 0; i < this.m_Count; i++)
		{
			yield return base.StartCoroutine(this.selector.select());
			if (this.selector.getTarget() == null)
			{
				break;
			}
			yield return base.StartCoroutine(base.runImpl());
		}
		yield break;
	}

	protected override int skillDamage(BattleChara target)
	{
		if (this.actor.hp <= 0)
		{
			return 0;
		}
		// Damage is the actor's HP over m_DivideNum plus its maximum HP over m_MinimumDivideNum,
		// each truncated, capped at ATTACK_MAX. Example: HP 60 of 100 with divisors 2 and 10 gives
		// 30 + 10 = 40.
		int maxHpDamage = (int)(this.actor.maxHp / this.m_MinimumDivideNum);
		int hpDamage = (int)(this.actor.hp / this.m_DivideNum);
		return Mathf.Min(hpDamage + maxHpDamage, BattleDefine.ATTACK_MAX);
	}
}
