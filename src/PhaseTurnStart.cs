/*
 * Runs the start of a turn. After the first run it adds mana; it then plays the turn banner and
 * sound, applies the penalty, runs turn-start passive skills and resolves conditions. After a
 * penalty or a leader death it updates the result and moves to the result phase if the battle has
 * ended. Otherwise it activates the turn player, clears the per-turn lists and moves on to action
 * selection.
 */
using UnityEngine;
using System.Collections;

public class PhaseTurnStart : BattlePhase
{
	public bool m_IsAddMana;
	private PhaseSelectAction m_SelectAction;
	private PhaseGameResult m_Result;
	private PhaseTurnEnd m_TurnEnd;
	private AudioPlayer m_AudioPlayer;
	
	public override void initializePhase()
	{
		base.initializePhase();
		
		// Reset on initialisation, so the first run after it skips the mana gain and disables the
		// buttons instead.
		m_IsAddMana = false;
		
		m_SelectAction = GetComponent<PhaseSelectAction>();
		m_Result = GetComponent<PhaseGameResult>();
		m_TurnEnd = GetComponent<PhaseTurnEnd>();
		
		m_AudioPlayer = AudioPlayer.findComponent();
	}
	
	protected override IEnumerator run()
	{
		if (m_IsAddMana)
		{
			yield return StartCoroutine(updateMana(turnPlayer));
		}
		else
		{
			m_IsAddMana = true;
			
			battleController.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);
		}
		
		// Not awaited, so the banner animates while the sound plays and the penalty runs.
		StartCoroutine(turnPlayer.turnIcon.playFrameIn(battleController.penalty.state));
		
		if (turnPlayer.turnIcon.isPlayer)
		{
			m_AudioPlayer.playSE("se_battle_playerturn", false);
		}
		else
		{
			m_AudioPlayer.playSE("se_battle_enemyturn", false);
		}
		
		yield return StartCoroutine(battleController.penalty.play());
		
		yield return StartCoroutine(battleController.runPassiveSkill(BattleDefine.SKILL_TIMING_START_TURN));
		
		yield return StartCoroutine(battleController.playCondition(battleController.conditionActors));
		
		if (battleController.penalty.isPenalty)
		{
			yield return StartCoroutine(m_TurnEnd.updateResult());
			
			if (battleController.isEndBattle())
			{
				changeNext(m_Result);
				yield break;
			}
		}
		
		// Leaders can fall to the penalty or to the conditions resolved above, so both sides are
		// checked before the turn is handed over.
		if (!battleController.playerDeck.leader.isAlive || !battleController.enemyDeck.leader.isAlive)
		{
			yield return StartCoroutine(m_TurnEnd.updateResult());
			
			if (battleController.isEndBattle())
			{
				changeNext(m_Result);
				yield break;
			}
		}
		
		turnPlayer.activateTurn();
		
		// Cleared only after conditions have played, so this turn's actors are not lost before
		// they are resolved.
		battleController.conditionActors.Clear();
		battleController.moveCharaList.Clear();
		
		changeNext(m_SelectAction);
	}
	
	private IEnumerator updateMana(BattleDeck deck)
	{
		// A deck already at or above MANA_MAX gains nothing, and no sound or gauge animation
		// plays.
		if (deck.mana >= BattleDefine.MANA_MAX)
			yield break;
		
		deck.mana += BattleDefine.MANA_ADD;
		
		m_AudioPlayer.playSE("se_battle_manarecovery", false);
		
		yield return StartCoroutine(deck.playManaGauge());
	}
}
