/*
 * Copies a normal-timing native skill from a randomly chosen selected character and runs it as the
 * actor's own. Candidates need a native skill with SKILL_TIMING_NORMAL and a skill id different
 * from this skill's; with none, the ineffective result plays. The chosen skill object is
 * instantiated with the target's skill entity and this actor, shown with a cut-in, selected, run,
 * and then destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// A（65）
public class Skill6002 : SkillBase 
{
	LWFSkillSimple m_Effect;
	List<BattleChara> m_TargetList;

	SkillBase m_UseSkill;
	
	protected override void Start()
	{
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex(effectIndex);
		m_TargetList = new List<BattleChara>();
	}

	// DameIndexSelectLineRandomRange
	protected override IEnumerator runImpl()
	{
		m_TargetList.Clear();
		List<BattleChara> list = selector.getTargetList();
		for(int i = 0;i < list.Count; i ++)
		{
			if(list[i].skillNative == null)
			{
				continue;
			}
			if(list[i].skillNative.timing != BattleDefine.SKILL_TIMING_NORMAL)
			{
				continue;
			}
			// Excluding this skill's own id keeps it from copying itself.
			if(skillEntity.skillId == list[i].cardEntity.skillEntity.skillId)
			{
				continue;
			}
			m_TargetList.Add(list[i]);
		}
		if(m_TargetList.Count == 0)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		BattleChara targetChara = m_TargetList[RandomWrapper.Range(0,m_TargetList.Count)];

		Vector3 iconPos = targetChara.getIconPositon();
		LWFSkillSimple ef = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);
		
		// The copy is created before the effect plays, so it is ready when the animation ends.
		GameObject Obj = Instantiate(targetChara.skillNative.gameObject) as GameObject;
		m_UseSkill = Obj.GetComponent<SkillBase>();
		m_UseSkill.skillEntity = targetChara.cardEntity.skillEntity;
		m_UseSkill.actor = actor;

		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
		yield return StartCoroutine(useTargetSkill());
		UnityEngine.Object.Destroy(m_UseSkill.gameObject);
	}
	private IEnumerator useTargetSkill()
	{
		
		// The cut-in shows the copied skill's entity together with the actor's own card id, chosen
		// by the actor's side.
		if(actor.isPlayer)
		{
			yield return StartCoroutine(battleController.cutinAttack.runPlayer(m_UseSkill.skillEntity,actor.cardEntity.cardId));
		}
		else
		{
			yield return StartCoroutine(battleController.cutinAttack.runEnemy(m_UseSkill.skillEntity,actor.cardEntity.cardId));
		}
		yield return StartCoroutine(m_UseSkill.selector.select());
		yield return StartCoroutine(m_UseSkill.subrogate());
	}
}
