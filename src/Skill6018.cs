using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// kazev_4003029
/// SwapHpAt
/// </summary>
public class Skill6018 : SkillBase {
	private LWFSkillShowCallBack m_Effect;

	protected override void Start(){
		base.Start();
		
		// エフェクトを獲得
		m_Effect = loadEffectIndex( m_EffectIndex ) as LWFSkillShowCallBack;

		// セレクターのスキルを指定
		selector.skill = this;		
	}

	protected override IEnumerator runImpl(){
		yield return StartCoroutine( play() );
	}

	// スキル演出の処理
	IEnumerator play(){
		// Each run plays a fresh copy of the loaded effect, leaving the loaded one untouched for
		// later runs.
		LWFSkillShowCallBack	ef = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent<LWFSkillShowCallBack>();
			
		ef.load();
		ef.repositionMoveToLwf ( 0f, 0f );
		// Stats change inside the show-icon callback, so the swap lands in step with the
		// animation.
		ef.showIconCallback = apply;

		ef.play();

		// This waits for the movie and any number effects to end; the copy is then destroyed.
		while( ef.isPlaying ){
			yield return 0;
		}
		Destroy( ef.gameObject );
	}

	// 効果処理
	private void apply(){
		List<BattleChara>	targetList = selector.getTargetList();

		for ( int i=0; i < targetList.Count; i++ ) {
			int hp = targetList[i].hp;
			int at = targetList[i].attack;

			// Attack and HP trade places per target: 300 AT and 800 HP become 800 AT and 300 HP.
			targetList[i].attack = hp;
			targetList[i].hp = at;

			targetList[i].thumImage.updateAttackNum();
			StartCoroutine( targetList[i].playHpBar() );
		}

	}
}
