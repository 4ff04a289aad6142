/*
 * Runs the embedded single-damage skill first, with the same actor and skill data. When it is
 * done, an HP-drain stack with count -1 goes on each selected target. The target list is read only
 * after the damage has finished. Effects play over active targets only, and stacks are attached
 * after the effects end. A caster keeps one drain stack per target, matched by battle id. A repeat
 * cast adds the new damage to that stack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3022 : SkillBase {
	private List<LWFSkillSimple> m_EffectList;
	private LWFSkillSimple m_Effect;
	public SkillStackHpDrain m_Stack;
	public SkillOnceDamage m_Damage;
	public int m_DamageEffectIdIndex;
	public int m_HpUpEffectIdIndex;
	private List<BattleChara> m_TargetList;
	public float m_DamageRate;

	protected override void Start() {
		base.Start();

		m_Effect = this.loadEffectIndex(this.effectIndex);
		this.selector.skill = this;
		m_EffectList = new List<LWFSkillSimple>();

		// m_Damage needs this skill's entity and actor before subrogate runs in runImpl.
		m_Damage.skillEntity = skillEntity;
		m_Damage.actor = actor;
	}

	protected override IEnumerator runImpl() {
		yield return StartCoroutine(m_Damage.subrogate());

		// The targets are selected after the damage step, so a character's state after the hit
		// decides whether it gets an effect.
		m_TargetList = this.selector.getTargetList();
		this.createEffect();
		yield return this.StartCoroutine(this.runEffect());

		for(int i = 0; i < m_TargetList.Count; i ++) {
			this.attach(m_TargetList[i]);
		}
	}

	private void attach(BattleChara chara) {
		// Computed from attack when the skill is cast. Attack 150 and rate 0.4 give 60 per cast,
		// and repeat casts add up on the existing stack.
		int damage = (int)(this.actor.attack * m_DamageRate);
		SkillStackHpDrain[] currents = chara.getStackSkills<SkillStackHpDrain>();
		if(currents.Length <= 0 || !this.isAlreadyAttached(currents)) {
			var stack = Instantiate(m_Stack) as SkillStackHpDrain;
			stack.actor = this.actor;
			stack.count = -1;
			stack.damageEffectId = skillEntity.effect[m_DamageEffectIdIndex];
			stack.hpUpEffectId = skillEntity.effect[m_HpUpEffectIdIndex];
			stack.damage = damage;
			chara.stackSkillList.Add(stack);

			chara.attachStackSkill(stack);
		} else {
			// Each matching stack has its count reset to -1, its actor set to this instance, its
			// damage increased and attach run again.
			for(int i = 0; i < currents.Length; i ++) {
				if(currents[i].actor.battleId == this.actor.battleId) {
					currents[i].count = -1;
					currents[i].actor = this.actor;
					currents[i].damage += damage;
					currents[i].attach();					
				}
			}
		}
	}

	private bool isAlreadyAttached(SkillStackHpDrain[] currents) {
		for(int i = 0; i < currents.Length; i ++) {
			if(currents[i].actor.battleId == this.actor.battleId) {
				return true;
			}
		}
		return false;
	}

	private IEnumerator runEffect() {
		for(int i = 0; i < m_EffectList.Count; i ++) {
			m_EffectList[i].play();
		}
		// This waits only on the first effect, when there is one.
		while(m_EffectList.Count > 0 && m_EffectList[0].isPlaying) {
			yield return 0;
		}
		for(int i = 0; i < m_EffectList.Count; i ++) {
			Destroy(m_EffectList[i].gameObject);
		}
		m_EffectList.Clear();
	}

	private void createEffect() {
		for(int i = 0; i < m_TargetList.Count; i ++) {
			// Inactive targets get no effect but still receive a stack in runImpl.
			if(!m_TargetList[i].isActive) {
				continue;
			}
			Vector3 iconPos = m_TargetList[i].getIconPositon();
			var effect = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
			effect.load();
			effect.repositionMoveToLwf(iconPos.x, iconPos.y);
			m_EffectList.Add(effect);
		}
	}
}
