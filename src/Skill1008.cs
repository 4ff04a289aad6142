/*
 * Deals damage that grows with the number of characters left in the deck of the actor's current
 * attack target.
 */
using System.Collections;
using UnityEngine;

public class Skill1008 : SkillOnceDamage
{
	private int m_Count;

	protected override IEnumerator runImpl()
	{
		this.m_Count = this.battleController.getExistCardData(this.actor.deck.targetIndex).deck.aliveList.Count;
		// A dead current target is no longer in aliveList, but it is still counted, so it is added
		// back.
		if (!this.battleController.getExistCardData(this.actor.deck.targetIndex).isAlive)
		{
			this.m_Count++;
		}
		return base.runImpl();
	}

	protected override int skillDamage(BattleChara target)
	{
		// Example: a count of 3, attack 100 and rate 0.5 give 150, capped at ATTACK_MAX.
		return Mathf.Min(BattleDefine.ATTACK_MAX, (int)((float)(this.m_Count * this.actor.attack) * this.m_DamageRate));
	}
}
