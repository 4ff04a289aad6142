/*
 * Puts an HP-drain stack with count -1 on each selected target. It first plays one effect per
 * active target and waits for them to finish. Each actor keeps at most one drain stack per target,
 * matched by battle id. A repeat cast adds damage to the caster's existing stack instead of adding
 * a new stack. The effect ids for the stack come from skillEntity.effect at the two configured
 * indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3021 : SkillBase {
	private List<LWFSkillSimple> m_EffectList;
	private LWFSkillSimple m_Effect;
	public SkillStackHpDrain m_Stack;
	public int m_DamageEffectIdIndex;
	public int m_HpUpEffectIdIndex;
	private List<BattleChara> m_TargetList;
	public float m_DamageRate;

	protected override void Start() {
		base.Start();
		m_Effect = this.loadEffectIndex(this.effectIndex);
		this.selector.skill = this;
		m_EffectList = new List<LWFSkillSimple>();
	}

	protected override IEnumerator runImpl() {
		// Stacks go to every listed target, including inactive ones, even though createEffect
		// gives only active targets an effect.
		m_TargetList = this.selector.getTargetList();
		this.createEffect();
		yield return this.StartCoroutine(this.runEffect());

		for(int i = 0; i < m_TargetList.Count; i ++) {
			this.attach(m_TargetList[i]);
		}
	}

	private void attach(BattleChara chara) {
		// The damage is fixed from attack when the skill is cast. Attack 200 and rate 0.3 give 60,
		// and a second cast on the same target raises that stack to 120.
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
			// Each stack from this caster is refreshed: its count is reset to -1, its actor set to
			// the current instance, its damage increased, and attach run again.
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
		// This waits on the first effect only, when there is one. It assumes all effects share one
		// length.
		while(m_EffectList.Count > 0 && m_EffectList[0].isPlaying) {
			yield return 0;
		}
		for(int i = 0; i < m_EffectList.Count; i ++) {
			Destroy(m_EffectList[i].gameObject);
		}
		// The list is cleared so the next cast starts with no leftover entries.
		m_EffectList.Clear();
	}

	private void createEffect() {
		for(int i = 0; i < m_TargetList.Count; i ++) {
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
