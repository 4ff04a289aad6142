/*
 * Plays an effect on the selector's target and puts a prevent-skill stack on it with count 2 and
 * m_IsUsableSkill false. A target without a native skill gets the ineffective result instead. An
 * existing stack is refreshed and re-attached rather than adding a second one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// GP229
public class Skill6014 : SkillBase 
{
	LWFSkillSimple m_Effect;

	public SkillStackPreventSkill m_Stack;

	protected override void Start()
	{
		base.Start();
		m_Effect = loadEffectIndex(effectIndex);
		selector.skill = this;
	}

	protected override IEnumerator runImpl()
	{
		BattleChara chara = selector.getTarget();
		if(chara.skillNative == null)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		yield return StartCoroutine(runEffect(chara));

		SkillStackPreventSkill stack = chara.getStackSkill<SkillStackPreventSkill>();
		if(stack == null)
		{
			stack = Instantiate(m_Stack) as SkillStackPreventSkill;
			stack.actor = actor;
			stack.count = 2;
			stack.m_IsUsableSkill = false;
			chara.stackSkillList.Add(stack);
			chara.attachStackSkill(stack);	
		}
		else
		{
			// A refresh resets the count to 2 and reassigns the stack to this actor.
			stack.count = 2;
			stack.actor = actor;
			stack.attach();
		}
	}

	private IEnumerator runEffect(BattleChara chara)
	{
		Vector3 iconPos = chara.getIconPositon();
		LWFSkillSimple ef = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);
		
		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
	}
}
