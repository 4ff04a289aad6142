/*
 * Plays the move for a character dropped onto a target slot, with a moved-marker effect over the
 * target card's icon. The effect is positioned before the actor's move animation and played once
 * that animation ends. It is waited on frame by frame and then destroyed, and the actor is always
 * added to moveCharaList before turn end.
 */
using UnityEngine;
using System.Collections;

public class PhaseCharaMoveDrop : BattlePhase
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
		BattleEffectSimple ef = battleController.cloneAndLoadMovedEffect();
		Vector3 iconPos = battleController.getExistCardData(turnPlayer.targetIndex).getIconPositon();
		ef.repositionMoveToLwf(iconPos.x, iconPos.y);

		yield return StartCoroutine(turnPlayer.playMoveDropAxc());

		ef.play();
		while(ef.isPlaying) {
			yield return 0;
		}

		Destroy(ef.gameObject);

		battleController.moveCharaList.Add(turnPlayer.actor);

		changeNext(m_TurnEnd);
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseTurnEnd m_TurnEnd;

	//==========================================================================
}
