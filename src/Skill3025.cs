/*
 * Raises attack by attack * m_UpRate * (mana+1), capped at ATTACK_MAX. For example, 100 attack,
 * rate 0.2 and mana 2 give 60.
 */
using UnityEngine;

public class Skill3025 : SkillATUp {
	protected override int skillNum {
		get {
			int num = (int)(this.actor.attack * (m_UpRate * (this.actor.deck.mana + 1)));
			return Mathf.Min(BattleDefine.ATTACK_MAX, num);
		}
	}
}
