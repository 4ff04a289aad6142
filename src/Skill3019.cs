/*
 * Lets the inherited mana charge run only for a living actor on its own turn, and only when every
 * alive card in its deck has rare 1.
 */
using UnityEngine;

public class Skill3019 : SkillManaCharge {
	public override bool isUsablePassive() {
		if(!this.actor.isAlive) {
			return false;
		}
		if(this.battleController.isTurnPlayer != this.actor.isPlayer) {
			return false;
		}
		// An empty alive list never enters the loop, so the check passes.
		for(int i = 0; i < this.actor.deck.aliveList.Count; i ++) {
			if(this.actor.deck.aliveList[i].cardEntity.rare != 1) {
				return false;
			}
		}
		return true;
	}
}
