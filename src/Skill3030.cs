/*
 * Drains mana from the opposing deck through the embedded discharge skill and charges the actor's
 * own deck. The charge is capped at the amount the opponent holds. The discharge selection runs
 * first. If the opponent has no mana, the ineffective path runs instead. The charge coroutine is
 * started without being awaited, so it runs alongside the discharge, which runTask waits for.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3030 : SkillManaCharge {
	public SkillManaDischarge m_Discharge;
	private int m_DefaultBoostMana;
	protected override void Start() {
		base.Start();
		m_Discharge.actor = this.actor;
		m_Discharge.skillEntity = this.skillEntity;

		m_DefaultBoostMana = m_BoostMana;
	}

	protected override IEnumerator runImpl() {
		// The boost is restored each run because the cap below lowers m_BoostMana in place.
		m_BoostMana = m_DefaultBoostMana;
		yield return StartCoroutine(m_Discharge.selector.select());

		if(getIsEnemyManaEmpty()) {
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		int drainMana = getDrainManaNum();
		// Example: with a default of 2 and an opponent holding 1, only 1 is charged.
		if(drainMana < m_BoostMana) {
			m_BoostMana = drainMana;
		}

		//マーナ居じゃない時だけ起動
		if(getManaNum() < BattleDefine.MANA_MAX) {
			StartCoroutine(base.runImpl());
		}

		yield return StartCoroutine(m_Discharge.subrogate());
	}

	/// <summary>
	/// The opponent's deck is chosen by which side the actor is on.
	/// </summary>
	private bool getIsEnemyManaEmpty() {
		if(actor.isPlayer) {
			if(battleController.enemyDeck.mana <= 0) {
				return true;
			}
			return false;
		} else {
			if(battleController.playerDeck.mana <= 0) {
				return true;
			}
			return false;
		}
	}

	private int getDrainManaNum() {
		if(actor.isPlayer) {
			return battleController.enemyDeck.mana;
		} else {
			return battleController.playerDeck.mana;
		}
	}

	private int getManaNum() {
		if(actor.isPlayer) {
			return battleController.playerDeck.mana;
		} else {
			return battleController.enemyDeck.mana;
		}
	}
}
