/*
 * A basic attack that always reports usable and skips the cut-in. runImpl raises the actor's draw
 * depth, moves the actor card out along a randomised line, runs attack-timing passives, computes
 * damage, and queues the target in conditionActors when damageTo reports a condition. It then
 * lunges at the target, starts the return move without waiting, plays the hit effect with its
 * damage number, and refreshes the target's HP bar before restoring the depth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using calvonor.lwfEx;

/// <summary>
/// SkillAttack
/// </summary>
public class SkillAttack : SkillBase {
	private	LWFSkillSimple		m_Effect;
	protected	LWFSkillSimple	m_Playback;
	
	/// <summary>
	/// Holds the effect copy while runEffect01 runs and is set back to null when it ends.
	/// </summary>
	protected LWFSkillSimple playback {
		get{ return m_Playback; }
		set{ m_Playback = value; }
	}
	
	public override bool isUsable ()
	{
		return true;
	}
	
	protected override void Start(){
		base.Start();
		
		selector.skill = this;
		
		// 演出の用意を行う
		m_Effect = loadEffectIndex( effectIndex );
		
		// カットインは再生しない
		isPlayCutin = false;
	}
	
	// 攻撃スキル
	protected override IEnumerator runImpl(){
		BattleChara target = selector.getTarget ();
	
		// 攻撃演出アニメーションの制御をSkillAttackに移動させたので、Attackの演出が重なった時に
		// ユニットが攻撃の先頭にいなくても大丈夫なようにDepthをあげて正しく描画されるようにする
		// 強引かもしれない
		actor.thumImage.charaThumbImage.depthController.addDepth( BattleDefine.DRAG_ITEM_DEPTH );
			
		yield return StartCoroutine( moveApproach() );
			
		// 攻撃演出
		yield return StartCoroutine( battleController.runPassiveSkill( BattleDefine.SKILL_TIMING_ATTACK ) );
	
		// ダメージ計算
		int damage = actorCalcDamage( actor.attack );
		// actorCalcDamage turns the actor's attack into a base value, and calcDamage then adjusts
		// it for this target before damageTo applies it.
		damage = calcDamage ( damage, target );

		// 生死判定の作業
		BattleDefine.Condition ret = target.damageTo( actor, damage );
		// Any result other than NONE queues the target in conditionActors, which Skill6021's
		// passive counts by side.
		if( ret != BattleDefine.Condition.NONE ) {
			battleController.conditionActors.Add( target );
		}

		// ダメージ演出
		yield return StartCoroutine( moveAttack() );
		// Not awaited, so the return move runs alongside the hit effect and the HP bar update.
		StartCoroutine( moveCoolDown() );	// ダメージ所はOKだが、ダメージの数値が増えていないため カードとダメージ演出を終えてから
		
		yield return StartCoroutine( runEffect01( target, damage ) );
		yield return StartCoroutine( target.playHpBar() );
			
		// 表示のDepthを戻す
		actor.thumImage.charaThumbImage.depthController.addDepth( -BattleDefine.DRAG_ITEM_DEPTH );
	}
	
	// 攻撃演出
	protected virtual IEnumerator runEffect01( BattleChara target, int damage ){
		Vector3 iconPos = target.getIconPositon();
	
		// A fresh copy is made for each hit. The damage number is registered on it so the movie's
		// PlayBattleNumA event shows that number at the target's icon.
		playback = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent<LWFSkillSimple>();
		playback.load();

		// ダメージ演出数値を再生する
		BattleEffectSimple ef = battleController.battleNum.Damage.getBattleNum( damage );
		ef.repositionMoveToLwf ( iconPos.x, iconPos.y );
		playback.setDamage( ef );
	
		playback.play();
	
		playback.repositionMoveToLwf ( iconPos.x, iconPos.y );
	
		// Waits on the movie only, not on isPlaying. Destroying the copy runs
		// LWFSkillSimple.OnDestroy, which also destroys the registered damage number object.
		while( playback.rootMovie.playing ){
			yield return 0;
		}

		Destroy( playback.gameObject );
		playback = null;
	}
	
	// ダメージカードが近づく演出
	private IEnumerator moveApproach(){
		Vector3	posBase = new Vector3( actor.transform.localPosition.x, actor.transform.localPosition.y );
		// vec points from the target toward the actor's home slot, so the result lies
		// APPROACH_DISTANCE beyond the home slot on the side away from the target.
		Vector3	vec = ( battleController.cardPos[actor.battlePosId] - selector.getTarget().transform.localPosition ).normalized;
		vec *= BattleDefine.APPROACH_DISTANCE;
		vec += battleController.cardPos[actor.battlePosId];
		
		// A random angle between -APPROACH_ANGLE and +APPROACH_ANGLE degrees, converted to
		// radians, rotates the whole point about the local origin.
		float rad = RandomWrapper.Range( -BattleDefine.APPROACH_ANGLE, BattleDefine.APPROACH_ANGLE ) * Mathf.Deg2Rad;
		
		float cos = Mathf.Cos( rad );
		float sin = Mathf.Sin( rad );
		Vector3 posApproach = new Vector3( vec.x * cos - vec.y * sin, vec.x * sin + vec.y * cos );

		float	rate = 1f;
		while( rate > 0.01f ){
			// Raising the rate to the power of deltaTime * 30 keeps the easing frame-rate
			// independent. At 30 fps the exponent is 1, so a rate of 0.8 shrinks by 0.8 per frame
			// and passes 0.01 after 21 frames; the line after the loop then snaps the card to the
			// exact point.
			rate *= Mathf.Pow( BattleDefine.APPROACH_MOVE_RATE, Time.deltaTime * 30f );
			actor.transform.localPosition = Vector3.Lerp ( posBase, posApproach, 1f - rate );
			
			yield return null;
		}
		actor.transform.localPosition = posApproach;
	}
	
	// ダメージカードがターゲットカードに近づく演出
	private IEnumerator moveAttack(){
		Vector3	posBase = actor.transform.localPosition;
		Vector3	posTarget = selector.getTarget().transform.localPosition;
		// This point lies ATTACK_DISTANCE from the target on the actor's side, so the card stops
		// short of the target.
		Vector3	posAttack = ( posBase - posTarget ).normalized;
		posAttack *= BattleDefine.ATTACK_DISTANCE;
		posAttack += posTarget;
		
		float	rate = 0.001f;
		while( rate < 1f ){
			// rate grows from 0.001 by the reciprocal factor, so the card accelerates toward the
			// target. With a factor of 2 per frame it passes 1 after 10 frames; Lerp clamps the
			// overshoot and the final line snaps the card into place.
			rate *= Mathf.Pow( 1f / BattleDefine.ATTACK_MOVE_RATE, Time.deltaTime * 30f );
			actor.transform.localPosition = Vector3.Lerp ( posBase, posAttack, rate );
			
			yield return null;
		}
		actor.transform.localPosition = posAttack;
	}
	
	// ダメージカードが自陣に戻る演出
	private IEnumerator moveCoolDown(){
		Vector3	posBase = actor.transform.localPosition;
		// Returns the card to its slot position with the same easing as moveApproach, using
		// COOLDOWN_MOVE_RATE.
		Vector3	posTarget = battleController.cardPos[actor.battlePosId];
		
		float rate = 1f;
		while( rate > 0.01f ){
			rate *= Mathf.Pow( BattleDefine.COOLDOWN_MOVE_RATE, Time.deltaTime * 30f );
			actor.transform.localPosition = Vector3.Lerp ( posBase, posTarget, 1f - rate );
			
			yield return null;
		}
		actor.transform.localPosition = posTarget;
	}
}
