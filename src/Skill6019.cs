/*
 * Chains three component skills that share this skill's entity and actor. runImpl picks the
 * instant-death target, stops with runIneffective when there is none, and hands the target's HP
 * and attack to the two boost components. play then applies instant death and, only if that did
 * not fail, adds the target's max HP to the actor before running both boosts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// haku_4003030
/// InstantDeathHpUpAtUp
/// </summary>
public class Skill6019 : SkillBase
{
	// 即死
	public SkillInstantDeath	m_InstantDeath;
	// 攻撃力アップ
	public SkillATUp			m_ATUp;
	// HP＆最大HPアップ
	public SkillHPUp			m_HpUp;

	private int	m_Hp;
	private int	m_MaxHp;
	private int	m_Attack;

	protected override void Start(){
		base.Start();
		
		selector.skill = this;
		
		m_InstantDeath.skillEntity = skillEntity;
		m_InstantDeath.actor = actor;
		
		m_HpUp.skillEntity = skillEntity;
		m_HpUp.actor = actor;
		
		m_ATUp.skillEntity = skillEntity;
		m_ATUp.actor = actor;
	}

	protected override IEnumerator runImpl(){
		yield return StartCoroutine( m_InstantDeath.selector.select() );

		BattleChara	target = m_InstantDeath.selector.getTarget();
		if( target == null ) {

			yield return StartCoroutine( runIneffective() );
			yield break;
		}

		// The totals are reset before adding so values from an earlier use do not carry over.
		// Example: a target with hp 300, attack 120 and maxHp 500 gives hpValue 300, attackValue
		// 120 and +500 max HP.
		m_Hp = 0;
		m_MaxHp = 0;
		m_Attack = 0;


		m_Hp += target.hp;
		m_Attack += target.attack;
		m_MaxHp += target.maxHp;

		// HPアップスキルと攻撃力アップに渡す
		m_HpUp.hpValue = m_Hp;
		m_ATUp.attackValue = m_Attack;

		// 演出の再生
		yield return StartCoroutine( play() );
	}

	private IEnumerator play(){
		yield return StartCoroutine ( selector.select() );

		yield return StartCoroutine( m_InstantDeath.subrogate() );
		if( m_InstantDeath.isFailed ){
			yield break;
		}
		
		actor.maxHp += m_MaxHp;
		yield return StartCoroutine( m_HpUp.subrogate() );
		yield return StartCoroutine( m_ATUp.subrogate() );
	}
}
