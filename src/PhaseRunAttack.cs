/*
 * Carries out the turn player's chosen action. An empty target slot means a move: the penalty
 * counter counts down, the drag-drop flag is set and the state-change phase takes over. Otherwise
 * the actor's stacked skills attack first. The actor then attacks unless it died, and a native
 * skill sends control to the skill phase.
 */
using UnityEngine;
using System.Collections;

public class PhaseRunAttack : BattlePhase
{
	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		m_RunSkill = GetComponent<PhaseRunSkill>();
		m_StateChange = GetComponent<PhaseChangeState>();

		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		if(battleController.getCardData(turnPlayer.targetIndex) == null) {
			battleController.penalty.countDown();
			turnPlayer.isDragDropMove = true;
			changeNext(m_StateChange);
			yield break;
		}

		// An attack under penalty counts the penalty down; an attack without penalty resets the
		// counter.
		if(battleController.penalty.isPenalty) {
			battleController.penalty.countDown();
		} else {
			battleController.penalty.countReset();
		}

		SkillStackBase[] skillList = turnPlayer.actor.stackSkillList.ToArray(); // すでに差された攻撃があるかもしれないのでクローん作る
		for(int i=0; i<skillList.Length; i++) {
			yield return StartCoroutine(skillList[i].runAttack());
		}

		// If the actor died during its stacked skills, it makes no normal attack.
		if(!turnPlayer.actor.isAlive) {
			changeNext(m_StateChange);
			yield break;
		}

		yield return StartCoroutine(turnPlayer.actor.runAttack());

		if(turnPlayer.actor.skillNative == null) {
			changeNext(m_StateChange);
			yield break;
		}

		changeNext(m_RunSkill);
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseRunSkill m_RunSkill;
	private PhaseChangeState m_StateChange;

	//==========================================================================
}
