/*
 * Base for battle phases, where enabling the component starts the phase. initializePhase fetches
 * the controller, disables the component and marks it initialized. From then on every enable
 * starts the subclass's run coroutine. changeNext hands control over by disabling this phase and
 * enabling the next one.
 */
using UnityEngine;
using System.Collections;

using calvonor.lwfEx;

public abstract class BattlePhase : MonoBehaviour {

	protected BattleFieldController m_BattleController;
	public BattleFieldController battleController {
		get { return m_BattleController; }
	}

	public BattleDeck turnPlayer {
		get { return battleController.turnPlayer; }
	}

	public BattleHeader header {
		get { return battleController.header; }
	}

	public BattleDeck playerDeck {
		get { return battleController.playerDeck; }
	}
	public BattleDeck enemyDeck {
		get { return battleController.enemyDeck; }
	}

	public virtual void initializePhase() {
		m_BattleController = BattleFieldController.getComponent();

		//thisを起動時に最初に呼ぶ
		enabled = false;
		// Set after disabling, so that disable does not start run; only later enables do.
		m_IsInitialized = true;
	}

	private bool m_IsInitialized;

	/// <summary>
	/// Does nothing until initializePhase has run, so an enable at scene startup does not start
	/// run.
	/// </summary>
	void OnEnable() {
		if (m_IsInitialized == false) return;
		StartCoroutine(run());
	}

	/// <summary>
	/// Disabling a MonoBehaviour does not stop its coroutines, so the current run keeps going after
	/// this call until it returns.
	/// </summary>
	protected void changeNext(BattlePhase next) {
		enabled = false;
		next.enabled = true;
	}

	protected abstract IEnumerator run();
}
