/*
 * Swaps attack values between the selector's current target and the actor. One effect copy is
 * loaded over each card, the copies play together, and the swap happens after they finish. The
 * list is cleared at the end of each run, so the next use starts empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// swapAt
/// </summary>
public class Skill6024 : SkillBase {
	private LWFSkillSimple 					m_Effect;
	private List<LWFSkillSimple>			m_EffectList;

	protected override void Start(){
		base.Start();

		selector.skill = this;		 
		
		// 演出の用意
		m_Effect = loadEffectIndex( effectIndex );
		m_EffectList = new List<LWFSkillSimple>();
	}

	protected override IEnumerator runImpl(){
		// ターゲットを取る
		BattleChara	targetChara = selector.getTarget();

		// ターゲットと自分の2つ分の演出を作成し、表示する
		createSkill( targetChara );
		createSkill( actor );
		yield return StartCoroutine( runEffect() );

		// ターゲットと自分の攻撃力の数値を入れ替え
		int atkbase = actor.attack;
		// Example: with actor attack 120 and target attack 80, the actor ends with 80 and the
		// target with 120; atkbase holds the old value across the first set.
		actor.setAttack ( targetChara.attack );
		targetChara.setAttack ( atkbase );
	}

	// ターゲット画像の上に表示するエフェクトを作る
	private void createSkill(BattleChara chara){
		Vector3 iconPos = chara.getIconPositon();
		LWFSkillSimple ef = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf ( iconPos.x, iconPos.y );

		m_EffectList.Add ( ef );
	}

	private IEnumerator runEffect(){
		for ( int i = 0; i < m_EffectList.Count; i++ ) {
			m_EffectList[i].play();
		}

		// Only the first copy, the target's, is waited on; both copies come from the same loaded
		// effect and are started in the same frame.
		while( m_EffectList[0].isPlaying ){
			yield return 0;
		}

		for ( int i = 0; i < m_EffectList.Count; i++ ) {
			Destroy( m_EffectList[i].gameObject );
		}
		m_EffectList.Clear();
	}
}
