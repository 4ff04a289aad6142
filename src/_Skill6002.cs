/*
 * An instant-death variant whose target side is drawn in isUsable: a RandomWrapper draw under 5
 * picks the actor's own card, and any other draw picks the card it attacks. isUsable must run
 * before runImpl to set selector. runImpl applies the base instant death only when the chosen
 * target still has HP above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skill6002の試作品
/// 挙動確認は可能だが、動作としては不完全
/// </summary>
public class _Skill6002 : SkillInstantDeath {

	// ターゲットを決める
	public TargetSelectBase 		m_TargetActor;
	public TargetSelectBase			m_TargetAttackTarget;

	private bool	m_IsPlayer;

	protected override void Start(){
		base.Start();
		
		m_TargetActor.skill = this;
		m_TargetAttackTarget.skill = this;
	}

	public override bool isUsable (){
		// 今回は半々で決める
		m_IsPlayer = RandomWrapper.Range( 0, 10 ) < 5;
		
		// セレクター決定 
		setSelector();

		return base.isUsable ();
	}

	// 即死処理
	protected override IEnumerator runImpl(){
		// ターゲットを取る
		yield return StartCoroutine ( selector.select() );

		// HPがまだあるなら即死
		if( selector.getTarget().hp > 0 ) {
			yield return StartCoroutine ( base.runImpl() );
		}
	}

	// セレクターを初期化
	private void setSelector(){
		if( m_IsPlayer ) {
			selector = m_TargetActor;
		}
		else {
			selector = m_TargetAttackTarget;
		}
	}
}
