/*
 * Deals the inherited single damage first, then runs the embedded attack-up with its own
 * selection. Both use the actor and skill data set in Start, and the attack-up starts only after
 * the damage has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill4014 : SkillOnceDamage {
	public SkillATUp m_ATUp;

	protected override void Start() {
		base.Start();
		m_ATUp.actor = this.actor;
		m_ATUp.skillEntity = skillEntity;
	}

	protected override IEnumerator runImpl() {
		yield return StartCoroutine(base.runImpl());
		yield return StartCoroutine(m_ATUp.selector.select());
		yield return StartCoroutine(m_ATUp.subrogate());
	}
}
