/*
 * Waits for the turn player to pick an action, then goes to the attack phase. If the battle ended
 * while the choice was being made, it goes to the result phase instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhaseSelectAction : BattlePhase
{
	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		m_Attack = GetComponent<PhaseRunAttack>();
		m_Result = GetComponent<PhaseGameResult>();

		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		// Control returns only after selectAction finishes, so the end check sees any change made
		// during it.
		yield return StartCoroutine(turnPlayer.selectAction());

		// 操作中に終了状態になってしまった
		if(battleController.isEndBattle()) {
			changeNext(m_Result);
			yield break;
		}

		changeNext(m_Attack);
	}

	//==========================================================================
	// private variables.
	//==========================================================================
	
	private PhaseRunAttack m_Attack;
	private PhaseGameResult m_Result;

	//==========================================================================
}
