/*
 * Damage equals the actor's missing HP: max 500 and current 120 give 380.
 */
using UnityEngine;

// ロウウィウ
public class Skill6007 : SkillOnceDamage 
{
	protected override int skillDamage(BattleChara target)
	{
		return actor.maxHp - actor.hp;
	}
}
