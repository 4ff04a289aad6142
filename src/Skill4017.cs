/*
 * Picks the damage rate from the target card's type before the base damage calculation, using
 * m_CriticalRate for type 3.
 */
using UnityEngine;

public class Skill4017 : SkillOnceDamage 
{
	public float m_DefaultRate;
	public float m_CriticalRate;
	protected override int skillDamage(BattleChara target)
	{
		int type = target.cardEntity.type;
		m_DamageRate = (type == 3) ? m_CriticalRate : m_DefaultRate;
		return base.skillDamage(target);
	}
}
