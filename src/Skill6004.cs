/*
 * Lowers HP through m_SkillHpDown, then runs the inherited attack-up, whose amount skillNum
 * overrides with the HP-down value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// アリシア
public class Skill6004 : SkillATUp 
{
	public SkillHPDown m_SkillHpDown;
	int m_HPNum;

	protected override void Start()
	{
		// The helper receives its actor and entity before base.Start runs.
		m_SkillHpDown.actor = actor;
		m_SkillHpDown.skillEntity = skillEntity;
		base.Start();
	}

	protected override IEnumerator runImpl()
	{
		// Computed before runHPDown, so the attack-up uses the value taken at this point.
		m_HPNum = m_SkillHpDown.downNum(actor);
		yield return StartCoroutine(runHPDown());
		yield return StartCoroutine(runATUp());
		yield break;
	}
	private IEnumerator runATUp()
	{
		// ATUP
		yield return StartCoroutine(base.runImpl());
	}
	private IEnumerator runHPDown()
	{
		yield return StartCoroutine(m_SkillHpDown.selector.select());
		yield return StartCoroutine(m_SkillHpDown.subrogate());
	}
	protected override int skillNum
	{
		get
		{
			return m_HPNum;
		}
	}
}
