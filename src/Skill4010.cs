/*
 * Deals the inherited damage around several pivot points in turn. m_Pivot picks the pivot indexes.
 * For each pivot, the main selector, used as a multi-circle selector, reselects targets around it.
 * Each hit is awaited before the next pivot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill4010 : SkillOnceDamage {
	public TargetSelectIndexAttackDir m_Pivot;

	protected override IEnumerator runImpl() {
		// The pivot selector must know this skill before select runs.
		m_Pivot.skill = this;
		yield return this.StartCoroutine(m_Pivot.select());
		List<BattleCharaIndex> attackPivotList = m_Pivot.getIndexList();
		for(int i = 0; i < attackPivotList.Count; i ++) {
			yield return this.StartCoroutine(runAttack(attackPivotList[i]));
		}
	}

	private IEnumerator runAttack(BattleCharaIndex index) {
		var multiSelector = this.selector as TargetSelectIndexMultiCircleSelect;
		yield return this.StartCoroutine(multiSelector.select(index));
		// A pivot with no targets in range deals no damage.
		if(multiSelector.getTargetList().Count > 0) {
			yield return this.StartCoroutine(base.runImpl());
		}
	}
}
