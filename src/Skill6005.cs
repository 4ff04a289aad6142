/*
 * Runs the embedded single-damage skill with a coin flip on its rate: RandomWrapper.Range(0,10)
 * below 5 keeps m_DamageRate, otherwise the rate becomes 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// H O ７ ７ ７（86）
public class Skill6005 : SkillBase
{
	public float m_DamageRate;

	public SkillOnceDamage m_Entity;

	protected override void Start()
	{
		m_Entity.actor = actor;
		m_Entity.skillEntity = skillEntity;
		base.Start();
		selector.skill = this;
	}

	protected override IEnumerator runImpl()
	{
		m_Entity.m_DamageRate = (RandomWrapper.Range(0,10) < 5) ? m_DamageRate : 0;
		yield return StartCoroutine(m_Entity.selector.select());
		yield return StartCoroutine(m_Entity.subrogate());
	}
}
