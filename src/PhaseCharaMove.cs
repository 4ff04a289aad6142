/*
 * Moves the turn player's actor to its target slot, then hands off to turn end. Nothing moves if
 * the actor already stands on the target or if the target slot holds a card. Only a completed move
 * adds the actor to moveCharaList, which the turn-end phase reads to choose promotion effects.
 */
using UnityEngine;
using System.Collections;

public class PhaseCharaMove : BattlePhase
{
	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		m_TurnEnd = GetComponent<PhaseTurnEnd>();

		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		if(turnPlayer.actor.battlePosId == turnPlayer.targetIndex) {
			changeNext(m_TurnEnd);
			yield break;
		}

		// スライドで入れ替え
		if(battleController.getCardData(turnPlayer.targetIndex) == null) {
			yield return StartCoroutine(turnPlayer.playMove());
			// The actor is recorded only after its move animation has finished.
			battleController.moveCharaList.Add(turnPlayer.actor);
		}

		changeNext(m_TurnEnd);
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseTurnEnd m_TurnEnd;

	//==========================================================================
}
