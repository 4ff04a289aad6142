/*
 * Runs the inherited HP-down first, then selects and applies instant death. downNum scales the
 * actor's attack by m_DownRate and truncates: attack 150 at a rate of 0.5 gives 75.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// crono_3000074
/// InstantDeathHpDown
/// </summary>
public class Skill6020 : SkillHPDown
{
	// 即死
	public SkillInstantDeath	m_InstantDeath;

	protected override void Start(){
		base.Start();
		m_InstantDeath.skillEntity = skillEntity;
		m_InstantDeath.actor = actor;
	}

	protected override IEnumerator runImpl(){
		yield return StartCoroutine(base.runImpl());

		yield return StartCoroutine( m_InstantDeath.selector.select() );
		yield return StartCoroutine( m_InstantDeath.subrogate() );
	}

	public override int downNum( BattleChara chara ){
		return (int)( actor.attack * m_DownRate );
	}
}
