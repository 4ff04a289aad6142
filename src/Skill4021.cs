/*
 * Passive skill that, on its own side's turn, gives the deck's current acting character an
 * attack-up stack equal to this actor's attack. The character must be at full HP and must not
 * already hold a stack from this actor. The effect with the raised number plays first, then a
 * fresh stack instance is attached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// 王のカリスマ
public class Skill4021: SkillBase
{
	public SkillStackATUp m_Stack;

	LWFSkillSimple m_Effect;

	public int m_DetachEffectId;
	
	protected override void Start(){
		base.Start();
		m_Effect = loadEffectIndex(effectIndex);
		selector.skill = this;
	}

	public override bool isUsablePassive()
	{
		if(actor.isPlayer != battleController.isTurnPlayer)
		{
			return false;
		}
		BattleChara chara = actor.deck.actor;
		if(chara == null)
		{
			return false;
		}
		// Any missing HP makes hpRate fall below 1, which blocks the skill.
		if(chara.hpRate < 1)
		{
			return false;
		}
		SkillStackATUp[] stours = chara.getStackSkills<SkillStackATUp>();
		for(int i = 0;i < stours.Length;i++)
		{
			// One stack per granting actor: a stack this actor already placed on the character
			// blocks a second one.
			if(stours[i].actor.battleId == actor.battleId)
			{
				return false;
			}
		}
		return true;
	}

	protected override IEnumerator runImpl()
	{
		BattleChara chara = actor.deck.actor;

		yield return StartCoroutine(runEffect(chara));

		SkillStackATUp stack = Instantiate(m_Stack) as SkillStackATUp;
		stack.actor = actor;
		stack.count = 1;
		stack.num = actor.attack;
		stack.detachEffectId = skillEntity.effect[m_DetachEffectId];
		chara.stackSkillList.Add(stack);
		chara.attachStackSkill(stack);
	}
	private IEnumerator runEffect(BattleChara chara)
	{
		Vector3 iconPos = chara.getIconPositon();
		LWFSkillSimple ef = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);

		BattleEffectSimple numObj = battleController.battleNum.Up.getBattleNum(actor.attack);
		numObj.repositionMoveToLwf(iconPos.x,iconPos.y);
		ef.setUpNum(numObj);
		
		ef.play();
		// Waits frame by frame until the animation ends before destroying it, so runImpl attaches
		// the stack only after the effect finishes.
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
	}
}
