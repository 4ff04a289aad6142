/*
 * Takes the HP-down amount for the actor and runs that HP-down through m_SkillHPDown. It then
 * deals single damage equal to that same amount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill6009 : SkillOnceDamage
{
	public SkillHPDown m_SkillHPDown;

	int m_Damage;
	
	protected override void Start()
	{
		m_SkillHPDown.actor = actor;
		m_SkillHPDown.skillEntity = skillEntity;
		base.Start();
	}
	
	protected override IEnumerator runImpl()
	{
		// Stored before the HP-down runs; skillDamage returns it for every target.
		m_Damage = m_SkillHPDown.downNum(actor);
		yield return StartCoroutine(runHPDown());
		yield return StartCoroutine(runSkillDamage());
	}
	private IEnumerator runHPDown()
	{
		yield return StartCoroutine(m_SkillHPDown.selector.select());
		yield return StartCoroutine(m_SkillHPDown.subrogate());
	}
	private IEnumerator runSkillDamage()
	{
		yield return StartCoroutine(base.runImpl());
	}

	protected override int skillDamage(BattleChara target)
	{
		return m_Damage;
	}
}
