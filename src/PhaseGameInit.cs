/*
 * Opens a battle: decides who takes the first turn, plays the turn-order cut-in, brings both
 * decks' characters onto the field, plays the battle-start cut-in and then starts the first turn.
 * initializePhase must run first, because it sets up both cut-ins and finds the audio player that
 * run uses. Once the opening is over, both cut-in objects and the controller's enter effect are
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class PhaseGameInit : BattlePhase
{
	//==========================================================================
	// public variables.
	//==========================================================================

	public BattleCutinStart m_CutinBattleStart;
	public BattleCutinMove m_CutinBattleMove;

	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		m_TurnStart = GetComponent<PhaseTurnStart>();
		// DontRequireReceiver lets the broadcast pass without error when nothing under the cut-in
		// handles initialize.
		m_CutinBattleStart.BroadcastMessage("initialize", SendMessageOptions.DontRequireReceiver);
		m_CutinBattleMove.initialize();
		m_AudioPlayer = AudioPlayer.findComponent();

		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		header.setActiveButton( false );

		// While bit 64 of tutorialProgress is clear the player always goes first; otherwise the
		// player goes first only when the random roll is below 5.
		if((calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & 64) == 0) {
			battleController.isTurnPlayer = true;
		} else {
			battleController.isTurnPlayer = RandomWrapper.Range(0, 10) < 5;
		}

		yield return StartCoroutine(m_CutinBattleMove.run(battleController.isTurnPlayer));
		m_AudioPlayer.playSE("se_battle_appear");

		// The player deck's entry is started without waiting, so both decks enter together and the
		// phase resumes when the enemy deck's entry ends.
		StartCoroutine(playerDeck.enterBattleChara());
		yield return StartCoroutine(enemyDeck.enterBattleChara());
		m_AudioPlayer.playSE("ji_battle_start");

		yield return StartCoroutine(m_CutinBattleStart.run());

		battleController.playerDeck.updateEnableSkillIcon();
		battleController.enemyDeck.updateEnableSkillIcon();
		changeNext(m_TurnStart);

		// changeNext has already been called, but this coroutine still runs on to destroy the
		// opening objects.
		Destroy(m_CutinBattleMove.gameObject);
		Destroy(m_CutinBattleStart.gameObject);
		Destroy(battleController.m_EnterEffect.gameObject);
		m_CutinBattleStart = null;
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseTurnStart m_TurnStart;
	private AudioPlayer m_AudioPlayer;

	//==========================================================================
}
