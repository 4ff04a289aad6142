/*
 * Saves the selector's target first, then runs the embedded add-cost skill, which makes its own
 * selection. The inherited single damage runs last. The damage scales with the saved target's deck
 * mana, read only after the cost step has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3018 : SkillOnceDamage {
	public SkillAddCost m_SkillAddCost;
	private LWFSkillSimple m_AddManaEffect;
	private BattleChara m_Target;

	protected override void Start() {
		base.Start();
		m_SkillAddCost.actor = this.actor;
		m_SkillAddCost.skillEntity = this.skillEntity;
	}

	protected override IEnumerator runImpl() {
		m_Target = selector.getTarget();

		yield return this.StartCoroutine(m_SkillAddCost.selector.select());
		yield return this.StartCoroutine(m_SkillAddCost.subrogate());

		yield return this.StartCoroutine(base.runImpl());
	}

	protected override int skillDamage(BattleChara target) {
		// m_Target's deck sets the mana factor whatever target is passed in. For example, mana 2,
		// attack 100 and rate 0.5 give (2+1)*100*0.5 = 150.
		return (int)((m_Target.deck.mana + 1) * this.actor.attack * m_DamageRate);
	}
}
