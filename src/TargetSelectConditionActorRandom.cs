/*
 * Picks one character at random from the controller's conditionActors, keeping only those on the
 * enabled sides relative to the skill actor, and optionally excluding the actor itself. The draw
 * happens synchronously inside select, and the result is exposed as a single target or as a
 * one-element list.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectConditionActorRandom : TargetSelectBase {
	public bool m_IsActorSide;
	public bool m_IsEnemySide;
	public bool m_IsMine;

	private BattleChara m_SelectTarget;

	public override IEnumerator select() {
		this.selectCard();
		yield break;
	}

	public override List<BattleChara> getTargetList() {
		List<BattleChara> charas = new List<BattleChara>();
		// When nothing was picked, an empty list is returned rather than a list holding null.
		if (this.m_SelectTarget == null) {
			return charas;
		}

		charas.Add(this.m_SelectTarget);
		return charas;
	}

	public override BattleChara getTarget() {
		return this.m_SelectTarget;
	}

	void selectCard() {
		List<BattleChara> l_ConditionActors = this.battleController.conditionActors;
		List<BattleChara> l_TargetActors = new List<BattleChara>();
		// Cleared first so an empty or fully filtered pool cannot leave a target from an earlier
		// call.
		this.m_SelectTarget = null;

		if(l_ConditionActors.Count <= 0) {
			return;
		}

		foreach(BattleChara actor in l_ConditionActors) {
			if(this.m_IsMine == false && actor == this.skill.actor) {
				continue;
			}

			// A character that matches neither enabled side is skipped, and with both flags set
			// every character other than an excluded self qualifies.
			if(this.m_IsActorSide == true && actor.isPlayer == this.skill.actor.isPlayer) {
				l_TargetActors.Add(actor);
			} else if(this.m_IsEnemySide == true && actor.isPlayer != this.skill.actor.isPlayer) {
				l_TargetActors.Add(actor);
			} else {
				continue;
			}
		}
		
		//リストが1件なら迷わずそいつだ
		if(l_TargetActors.Count == 1) {
			this.m_SelectTarget = l_TargetActors[0];
		} else if(l_TargetActors.Count > 1){
			// The pool count is passed as the upper bound of the index draw.
			this.m_SelectTarget = l_TargetActors[RandomWrapper.Range(0, l_TargetActors.Count)];
		}
	}
}
