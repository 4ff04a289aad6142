/*
 * Deals attack * m_DamageRate times the target's move count, truncated, and 0 for a null target;
 * 100 attack, rate 0.1 and 5 moves give 50.
 */
using UnityEngine;

public class Skill3029 : SkillOnceDamage {
	protected override int skillDamage(BattleChara target) {
		if(target == null) { return 0; }
		return (int)(this.actor.attack * (m_DamageRate *  target.getMoveCount()));
	}
}
