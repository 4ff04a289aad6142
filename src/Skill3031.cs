/*
 * Deals damage equal to the actor's current HP. It can trigger on the actor's own turn once the
 * actor is hurt: when m_IsRate is set, at or below the HP rate m_Rate; otherwise at any HP below
 * max. An optional preliminary effect plays on the targets first, used only when its effect id is
 * non-zero. The same check in Start and runImpl keeps m_PreviousEffect loaded whenever it is
 * played.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3031 : SkillOnceDamage {
	public float m_Rate;
	public bool m_IsRate;
	public int m_PreviousEffectIndex;
	private List<LWFSkillSimple> m_PreviousEffectList;
	private LWFSkillSimple m_PreviousEffect;

	protected override void Start() {
		base.Start();
		if(skillEntity.effect[m_PreviousEffectIndex] != 0) {
			m_PreviousEffect = loadEffectIndex(m_PreviousEffectIndex);
		}
		m_PreviousEffectList = new List<LWFSkillSimple>();
	}
	public override bool isUsablePassive() {
		if(this.battleController.isTurnPlayer != this.actor.isPlayer) {
			return false;
		}
		if(!actor.isAlive) {
			return false;
		}
		if(m_IsRate) {
			// With m_IsRate set, an hpRate equal to m_Rate still passes.
			if(actor.hpRate > m_Rate) {
				return false;
			}
		} else {
			if(actor.maxHp <= actor.hp) {
				return false;
			}
		}
		return true;
	}

	protected override int skillDamage(BattleChara target) {
		// Example: an actor at 300 of 500 HP returns 300 here.
		return actor.hp;
	}

	protected override IEnumerator runImpl() {
		if(skillEntity.effect[m_PreviousEffectIndex] != 0) {
			yield return this.StartCoroutine(runPrevious());
		}
		yield return this.StartCoroutine(base.runImpl());
	}

	private IEnumerator runPrevious() {
		m_PreviousEffectList.Clear();
		for(int i = 0; i < targetList.Count; i ++) {
			BattleChara chara = targetList[i];
			// Inactive targets are skipped unless m_IsEmptyEffect is set, in which case they also
			// get an effect.
			if(!m_IsEmptyEffect && !chara.isActive) {
				continue;
			}
			Vector3 iconPos = chara.getIconPositon();
			var ef = (Instantiate(m_PreviousEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
			ef.load();
			ef.repositionMoveToLwf(iconPos.x, iconPos.y);
			m_PreviousEffectList.Add(ef);
		}


		foreach(LWFSkillSimple effect in m_PreviousEffectList) {
			effect.play();
		}

		// Only the first effect is waited on, and the Count check allows an empty target list.
		while(m_PreviousEffectList.Count > 0 && m_PreviousEffectList[0].isPlaying) {
			yield return 0;
		}
	}
}
