/*
 * Plays a preliminary effect on the selector's target, then hands a bomb to m_AddBomb with this
 * skill's selector, count, directions and damages. Bomb damage is the actor's attack times
 * m_BombDamageRate truncated to an int, then scaled by the pivot or outer rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// ディオ
public class Skill4027 : SkillBase 
{
	public SkillAddBomb m_AddBomb;
	public float m_BombDamageRate;
	public int m_BombDamageCount;
	public bool[] m_BombDir;
	public int m_BombDamageEffectIdIndex;

	public int m_PreviousEffectIndex;
	LWFSkillSimple m_PreviousEffect;
	
	public float m_OutSideRate;
	public float m_PivotRate;

	protected override void Start()
	{
		base.Start();
		m_AddBomb.actor = actor;
		m_AddBomb.skillEntity = skillEntity;
		// Binds the selector to this skill; runPrevious reads its current target without selecting
		// again.
		selector.skill = this;
		m_PreviousEffect = loadEffectIndex(m_PreviousEffectIndex);
	}

	protected override IEnumerator runImpl()
	{
		yield return StartCoroutine(runPrevious());
		yield return StartCoroutine(addBomb());
	}

	private IEnumerator runPrevious()
	{
		Vector3 iconPos = selector.getTarget().getIconPositon();
		LWFSkillSimple ef = null;
		ef = (Instantiate(m_PreviousEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);

		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
	}
	private IEnumerator addBomb()
	{
		m_AddBomb.selector = selector;
		m_AddBomb.count = m_BombDamageCount;
		m_AddBomb.pivotDamage = bombDamage(true);
		m_AddBomb.outSideDamage = bombDamage(false);
		m_AddBomb.dir = m_BombDir;
		m_AddBomb.damageEffectId = skillEntity.effect[m_BombDamageEffectIdIndex];
		yield return StartCoroutine(m_AddBomb.subrogate());
	}

	private int bombDamage(bool isPivot)
	{
		// Truncates twice. E.g. attack 105 and rate 0.5 give 52, and pivot rate 1.5 then gives 78.
		int rate = (int)(actor.attack * m_BombDamageRate);
		float moveRate = isPivot ? m_PivotRate : m_OutSideRate;
		return (int)(rate * moveRate);
	}
}
