/*
 * Puts a one-count damage-up stack on the deck's actor when that actor has card type 4 and is at
 * or below m_RunRate HP. The stack rate grows with the number of alive type-4 cards in the deck.
 * The passive check also refuses when this actor's stack, matched by battle id, is already
 * present, so one caster never stacks twice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill4012 : SkillBase {
	private LWFSkillSimple m_Effect;
	public SkillStackDamageUp m_Stack;
	public float m_UpRate;
	public float m_RunRate;

	protected override void Start() {
		base.Start();
		m_Effect = this.loadEffectIndex(this.effectIndex);
		this.selector.skill = this;
	}

	public override bool isUsablePassive() {
		// This passive is allowed only on the actor's own turn.
		if(this.actor.isPlayer != this.battleController.isTurnPlayer) {
			return false;
		}
		BattleChara chara = this.actor.deck.actor;
		if(chara == null) {
			return false;
		}
		if(chara.cardEntity.type != 4) {
			return false;
		}
		if(chara.hpRate > m_RunRate) {
			return false;
		}
		SkillStackDamageUp[] stacks = chara.getStackSkills<SkillStackDamageUp>();
		for(int i = 0; i < stacks.Length; i ++) {
			// Stacks from other casters do not block this one.
			if(stacks[i].actor.battleId == this.actor.battleId) {
				return false;
			}
		}
		return true;
	}

	protected override IEnumerator runImpl() {
		BattleChara chara = this.actor.deck.actor;
		yield return this.StartCoroutine(this.runEffect(chara));

		SkillStackDamageUp stack = Instantiate(m_Stack) as SkillStackDamageUp;
		stack.actor = this.actor;
		stack.count = 1;

		// The deck actor also counts if it is alive. Three such cards with m_UpRate 0.1 give a
		// rate of 1.3.
		var num = 0;
		foreach(var c in this.actor.deck.aliveList) {
			if(c.cardEntity.type == 4) {
				num++;
			}
		}
		stack.rate = 1.0f + m_UpRate * num;
		chara.stackSkillList.Add(stack);

		chara.attachStackSkill(stack);
	}

	private IEnumerator runEffect(BattleChara chara) {
		Vector3 iconPos = chara.getIconPositon();
		var effect = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		effect.load();
		effect.repositionMoveToLwf(iconPos.x, iconPos.y);
		effect.play();
		while(effect.isPlaying) {
			yield return 0;
		}
		Destroy(effect.gameObject);
	}

}
