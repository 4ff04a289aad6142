/*
 * Runs its SkillATUp component first, using this skill's entity and actor: target selection, then
 * that component's effect. It then runs the inherited HP-down, where downNum makes each hit equal
 * to the actor's current attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// floral_01
/// ATDown
/// </summary>
public class Skill6017 : SkillHPDown
{
	// 攻撃力ダウン
	public SkillATUp	m_ATUp;

	protected override void Start(){
		base.Start();
		
		m_ATUp.skillEntity = skillEntity;
		m_ATUp.actor = actor;

		m_ATUp.selector.skill = this;
	}

	protected override IEnumerator runImpl(){
		yield return StartCoroutine(m_ATUp.selector.select());

		yield return StartCoroutine( m_ATUp.subrogate() );
		yield return StartCoroutine ( base.runImpl() );
	}

	public override int downNum(BattleChara chara){
		return actor.attack;
	}
}
