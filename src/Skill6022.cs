/*
 * The passive can fire while the actor is alive and the primary selector yields a target. runImpl
 * then picks its target through m_TargetSelector, plays the effect over that card, and attaches
 * the stack skill: m_Stack is instantiated the first time, and the existing instance is
 * re-attached afterward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// Sas_3000073
/// stackDoubleAttack
/// </summary>
public class Skill6022 : SkillBase {
	// 2回スタック（永続）の生成
	// このスキルがセットされているインスペクターを変更することによって、強化個数も増やせる
	public SkillStackDoubleAttack m_Stack;

	private	LWFSkillSimple		m_Effect;

	// ターゲットの位置とカードデータをゲットするスクリプト
	public TargetSelectLargeAT	m_TargetSelector;

	protected override void Start(){
		base.Start();

		// 演出の用意
		m_Effect = loadEffectIndex( effectIndex );
		selector.skill = this;
		
		// 目標を選ぶスクリプトにスキルを伝える
		m_TargetSelector.skill = this;
	}

	public override bool isUsablePassive(){
		if( !actor.isAlive ) {
			return false;
		}

		BattleChara	target = selector.getTarget();
		if( target == null ){
			return false;
		}
		return true;
	}

	protected override IEnumerator runImpl(){

		// 目標を探す
		yield return StartCoroutine ( m_TargetSelector.select() );
		BattleChara	target = m_TargetSelector.getTarget();

		// スキル演出
		yield return StartCoroutine( runEffect( target ) );

		// Looked up by type, so later uses on the same target reuse that instance instead of
		// adding another copy.
		SkillStackDoubleAttack	skill = target.getStackSkill<SkillStackDoubleAttack>();

		if( skill == null ) {
			// 目標にスタックスキルを付着させる

			SkillStackDoubleAttack	stack = Instantiate( m_Stack ) as SkillStackDoubleAttack;

			// 攻撃力が正しく適応されるように
			stack.actor = actor;
			// Both branches set count to -1, so a fresh stack and a re-attached one start from the
			// same count.
			stack.count = -1;
			
			target.stackSkillList.Add( stack );
			target.attachStackSkill( stack );
		}
		else {
			// 既にスキルが付着していたら
			// 付着し直して再生する
			skill.count = -1;
			skill.attach();
		}

	}

	private IEnumerator runEffect( BattleChara target ){
		Vector3 iconPos = target.getIconPositon();

		LWFSkillSimple ef = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf ( iconPos.x, iconPos.y );
		ef.play();
		
		// Waits on isPlaying, so the copy is destroyed only after the movie and any registered
		// number effects end.
		while( ef.isPlaying ){
			yield return 0;
		}

		Destroy( ef.gameObject );
	}
}
