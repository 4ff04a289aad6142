/*
 * Runs a single-damage hit through m_OnceDamage on this skill's selector, then configures
 * m_AddBomb, lets its own selector choose, and starts the bomb. Both helpers take this skill's
 * actor and skill entity at Start. Bomb damage is the attack times the bomb rate, truncated, then
 * times the pivot or outer rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ジャック・オ・ランタン
public class Skill4028 : SkillBase
{
	public SkillAddBomb m_AddBomb;
	public SkillOnceDamage m_OnceDamage;
	public float m_BombDamageRate;
	public int m_BombDamageCount;
	public bool[] m_BombDir;
	public int m_BombDamageEffectIdIndex;

	public float m_OutSideRate;
	public float m_PivotRate;

	protected override void Start()
	{
		base.Start();
		m_AddBomb.actor = actor;
		m_AddBomb.skillEntity = skillEntity;
		// The bomb keeps its own selector bound to this skill, while the damage helper borrows
		// this skill's selector.
		m_AddBomb.selector.skill = this;
		selector.skill = this;

		m_OnceDamage.skillEntity = skillEntity;
		m_OnceDamage.actor = actor;
	}
	
	protected override IEnumerator runImpl()
	{
		yield return StartCoroutine(runDamage());
		yield return StartCoroutine(addBomb());
	}

	private IEnumerator runDamage()
	{
		m_OnceDamage.selector = selector;
		yield return StartCoroutine(m_OnceDamage.subrogate());
	}

	private IEnumerator addBomb()
	{
		m_AddBomb.count = m_BombDamageCount;
		m_AddBomb.pivotDamage = bombDamage(true);
		m_AddBomb.outSideDamage = bombDamage(false);
		m_AddBomb.dir = m_BombDir;
		m_AddBomb.damageEffectId = skillEntity.effect[m_BombDamageEffectIdIndex];
		yield return StartCoroutine(m_AddBomb.selector.select());
		yield return StartCoroutine(m_AddBomb.subrogate());
	}

	private int bombDamage(bool isPivot)
	{
		int rate = (int)(actor.attack * m_BombDamageRate);
		float moveRate = isPivot ? m_PivotRate : m_OutSideRate;
		return (int)(rate * moveRate);
	}
}
