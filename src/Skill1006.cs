/*
 * Scales damage by the target's native-skill mana cost and the actor's level; a target without a
 * native skill takes 0.
 */
using UnityEngine;

public class Skill1006 : SkillOnceDamage
{
	protected override int skillDamage(BattleChara target)
	{
		if (target.skillNative == null)
		{
			return 0;
		}
		// Example: level 10 scales to 8, so a mana cost of 3 deals 3 × 28 = 84, capped at
		// ATTACK_MAX.
		int scaledLv = (int)(this.actor.cardData.lv * 0.8);
		int damage = target.skillNative.getManaCost() * (20 + scaledLv);
		return Mathf.Min(BattleDefine.ATTACK_MAX, damage);
	}
}
