/*
 * Runs the inherited mana charge on the opponent's turn, only when this actor was damaged by at
 * least one opposing character. With m_IsDamagedCount set, the charge scales with the number of
 * such hits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3024 : SkillManaCharge {
	public bool m_IsDamagedCount;
	private int m_InitialBoostMana;
	protected override void Start() {
		base.Start();
		// The configured boost is kept so each run can restore it before scaling it.
		m_InitialBoostMana = m_BoostMana;
	}

	public override bool isUsablePassive() {
		if(actor.isPlayer == battleController.isTurnPlayer) {
			return false;
		}
		if(this.getDamagedCount() <= 0) {
			return false;
		}
		return true;
	}

	protected override IEnumerator runImpl() {
		// 此スキルされたターンに攻撃されていないと効果なし
		int count = this.getDamagedCount();
		if(count <= 0) {
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		// The boost is reset first so the scaling does not compound across runs. With an initial
		// boost of 1 and 3 hits, it becomes 3.
		m_BoostMana = m_InitialBoostMana;
		if(m_IsDamagedCount) {
			m_BoostMana = count * m_InitialBoostMana;
		}

		yield return this.StartCoroutine(base.runImpl());
	}

	// ダメージを受けた回数を取得
	public int getDamagedCount() {
		int r = 0;
		for(int i = 0; i < actor.damagedActors.Count; i++) {
			BattleChara t = actor.damagedActors[i].actor;
			// Damage from same-side actors is skipped. Each entry from an opposing actor counts
			// once, even when one attacker appears several times.
			if(t.isPlayer == actor.isPlayer) { continue; }
			r++;
		}
		return r;
	}
}
