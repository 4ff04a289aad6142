/*
 * Plays an effect on the selector's target, then sets that character's attack to the actor's
 * attack and refreshes its thumbnail number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// エリカ
public class Skill6001 : SkillBase 
{
	LWFSkillSimple m_Effect;

	protected override void Start()
	{
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex(effectIndex);
	}

	protected override IEnumerator runImpl()
	{
		// ターゲットを攻撃力アップさせる
		BattleChara targetChara = selector.getTarget();

		Vector3 iconPos = targetChara.getIconPositon();
		LWFSkillSimple ef = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);
		
		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);

		// This is an assignment, not an addition, so the target's old attack is replaced even when
		// it was higher.
		targetChara.attack = actor.attack;
		targetChara.thumImage.updateAttackNum();
	}
}
