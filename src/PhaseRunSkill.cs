/*
 * Runs the turn player's native skill after an attack, then always moves on to the state-change
 * phase. The skill's selector runs first. The skill itself runs only when its timing is normal and
 * isUsable allows it, and only a skill that actually ran raises the card's skillUseCount.
 */
using UnityEngine;
using System.Collections;

public class PhaseRunSkill : BattlePhase
{
	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		m_ChangeState = GetComponent<PhaseChangeState>();

		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		// The selector runs even when the checks below then skip the skill.
		yield return StartCoroutine(turnPlayer.actor.skillNative.selector.select());

		// 能動スキルが使用可能かどうか
		if(turnPlayer.actor.skillNative.timing != BattleDefine.SKILL_TIMING_NORMAL || !turnPlayer.actor.skillNative.isUsable()) {
			changeNext(m_ChangeState);
			yield break;
		}

		yield return StartCoroutine(turnPlayer.actor.skillNative.run());
		turnPlayer.actor.battleCardData.skillUseCount++;

		changeNext(m_ChangeState);
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseChangeState m_ChangeState;

	//==========================================================================
}
