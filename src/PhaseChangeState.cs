/*
 * Runs after an attack or skill to settle its aftermath and choose how the turn player moves.
 * First it plays passive skills with attack-end timing, then any pending conditions. After that,
 * control passes to the drag-and-drop move phase if the turn player is a player actor flagged for
 * drag-drop movement, and to the ordinary move phase otherwise.
 */
using UnityEngine;
using System.Collections;

public class PhaseChangeState : BattlePhase
{
	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		// Both move phases are looked up on this same GameObject, so they must be attached beside
		// this component; GetComponent returns null otherwise.
		m_CharaMove = GetComponent<PhaseCharaMove>();
		m_MoveDrop = GetComponent<PhaseCharaMoveDrop>();

		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		yield return StartCoroutine(battleController.runPassiveSkill(BattleDefine.SKILL_TIMING_ATTACK_END));
		yield return StartCoroutine(battleController.playCondition(battleController.conditionActors));

		if(turnPlayer.isDragDropMove && turnPlayer.actor.isPlayer) {
			changeNext(m_MoveDrop);
		} else {
			changeNext(m_CharaMove);
		}

		yield return 0;
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseCharaMove m_CharaMove;
	private PhaseCharaMoveDrop m_MoveDrop;

	//==========================================================================
}
