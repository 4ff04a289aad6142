/*
 * Deals single damage of the actor's max HP times m_DamageRate, then plays a second effect on the
 * actor. It then gives the actor a double-attack stack with count 2. If the actor already has that
 * stack, it is refreshed rather than duplicated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// TAKUMI
public class Skill6016 : SkillOnceDamage
{
	public SkillStackDoubleAttack m_DoubleAttack;

	public int m_SecondEffectIndex;
	LWFSkillSimple m_SecondEffect;

	protected override void Start()
	{
		base.Start();
		m_SecondEffect = loadEffectIndex(m_SecondEffectIndex);
	}

	protected override IEnumerator runImpl()
	{
		yield return StartCoroutine(base.runImpl());
		yield return StartCoroutine(runEffect(actor));
		attachStackSkill();
	}
	private void attachStackSkill()
	{
		SkillStackDoubleAttack stack = actor.getStackSkill<SkillStackDoubleAttack>();
		if(stack == null)
		{
			stack = Instantiate(m_DoubleAttack) as SkillStackDoubleAttack;
			stack.actor = actor;
			stack.count = 2;
			actor.stackSkillList.Add(stack);
			actor.attachStackSkill(stack);
		}
		else
		{
			// The refresh path keeps a single stack and resets its count to 2.
			stack.count = 2;
			stack.actor = actor;
			stack.attach();
		}
	}

	private IEnumerator runEffect(BattleChara chara)
	{
		Vector3 iconPos = chara.getIconPositon();
		LWFSkillSimple ef = (Instantiate(m_SecondEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);
		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
	}

	protected override int skillDamage(BattleChara target)
	{
		// E.g. max HP 800 with rate 0.25 deals 200 to each target.
		return (int)(actor.maxHp * m_DamageRate); 
	}
}
