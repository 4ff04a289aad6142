/*
 * Targets a deck leader: the leader of the actor's own deck when m_IsActorSide is set, otherwise
 * the leader of the opposing deck. It is exposed as a single target or as a one-element list.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLeader : TargetSelectBase {
	public bool m_IsActorSide;

	BattleChara m_Target;

	BattleChara actor {
		get {
			return this.skill.actor;
		}
	}

	public override IEnumerator select() {
		if(this.m_IsActorSide) {
			// The own side is read from actor.deck, while the opposing leader comes from the
			// controller's decks chosen by actor.isPlayer.
			this.m_Target = this.actor.deck.leader;
		} else {
			if (this.actor.isPlayer)
			{
				this.m_Target = this.battleController.enemyDeck.leader;
			}else {
				this.m_Target = this.battleController.playerDeck.leader;
			}
		}
		yield break;
	}

	public override BattleChara getTarget() {
		return this.m_Target;
	}

	public override List<BattleChara> getTargetList() {
		List<BattleChara> charas = new List<BattleChara>();
		charas.Add(this.m_Target);
		return charas;
	}
}
