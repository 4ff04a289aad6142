/*
 * Damage equals the attack of the character at the deck's target index.
 */
using UnityEngine;

// ディ
public class Skill6010 : SkillOnceDamage 
{
	protected override int skillDamage(BattleChara target)
	{
		BattleChara chara = battleController.getExistCardData(actor.deck.targetIndex);
		return chara.attack;
	}
}
