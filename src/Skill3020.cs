/*
 * Spends all of the deck's mana to put a one-count damage-up stack on the deck's actor. The stack
 * rate grows with the mana spent. The passive check lets only that deck actor trigger it, and only
 * on its own turn. The gauge animation and the icon effect each finish before the stack is
 * attached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3020 : SkillBase {
	private LWFSkillSimple m_Effect;
	public SkillStackDamageUp m_Stack;
	public float m_Rate;

	protected override void Start() {
		base.Start();
		m_Effect = this.loadEffectIndex(this.effectIndex);
		this.selector.skill = this;
	}


	public override bool isUsablePassive() {
		if(!this.actor.isAlive) {
			return false;
		}
		if(this.battleController.isTurnPlayer != this.actor.isPlayer) {
			return false;
		}

		// The actor and the deck's actor are matched by battle id, so any other member of the deck
		// is refused.
		if(this.actor.battleId != this.actor.deck.actor.battleId) {
			return false;
		}
		return true;
	}

	protected override IEnumerator runImpl() {
		// The mana is captured before the gauge is emptied. With mana 3 and m_Rate 0.1, the stack
		// rate is 1 + 0.1*4 = 1.4.
		int mana = this.actor.deck.mana + 1;
		this.actor.deck.mana = 0;
		yield return this.StartCoroutine(this.actor.deck.playManaGauge());


		BattleChara chara = this.actor.deck.actor;
		yield return this.StartCoroutine(this.runEffect(chara));

		SkillStackDamageUp stack = Instantiate(m_Stack) as SkillStackDamageUp;
		stack.actor = this.actor;
		stack.count = 1;
		stack.rate = 1.0f + m_Rate * mana;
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
