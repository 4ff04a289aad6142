/*
 * Damage grows as allies fall: base 5, three alive, attack 100 and rate 1 give 200.
 */
using UnityEngine;
using System;

// オカ
public class Skill6011 : SkillOnceDamage 
{
	public int m_BaseCount;

	protected override int skillDamage(BattleChara target)
	{
		return (int)(actor.attack * m_DamageRate * (m_BaseCount - actor.deck.aliveList.Count));
	}
}
