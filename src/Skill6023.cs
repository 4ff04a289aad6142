/*
 * Heals by a share of the damage dealt. The SkillOnceDamage component selects and hits a target,
 * the first entry of its finalDamageList times m_UpRate becomes hpValue, and calcUpHP returns that
 * same amount for every heal target; for example, 300 damage at a rate of 0.5 heals 150.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill6023 : SkillHPUp {

	// 対象のカード選択と与えたダメージを取得するのに必要
	public SkillOnceDamage	m_OnceDamage;

	protected override void Start(){
		base.Start();
		m_OnceDamage.actor = actor;
		m_OnceDamage.skillEntity = skillEntity;
	}

	protected override IEnumerator runImpl(){
		yield return StartCoroutine( m_OnceDamage.selector.select() );

		// ダメージ処理
		yield return StartCoroutine( m_OnceDamage.subrogate() );

		// 与えたダメージを総回復量に代入
		int	finalDamage = m_OnceDamage.finalDamageList[0];
		hpValue = (int)( finalDamage * m_UpRate );

		// HPアップ処理に行く
		yield return StartCoroutine ( base.runImpl() );
	}

	// HPを回復計算する
	public override int calcUpHP(BattleChara target){
		// ダメージ計算で求めた与えたダメージで回復する
		return hpValue;
	}
}
