/*
 * Base for skills that push the selector's single target to another slot. A run plays an effect
 * over the target, then asks the subclass through isKnockBack whether the push works. If it does,
 * playMove slides the target to m_NewTargetPosId and swaps slots with the character there.
 * Otherwise playFailed bumps the target away from the actor and back. m_NewTargetPosId is not set
 * here.
 */
using UnityEngine;
using System.Collections;

public abstract class SkillKnockBack : SkillBase {

	protected LWFSkillSimple m_Effect;
	protected BattleChara m_TargetChara;

	/// <summary>
	/// The per-frame decay of the remaining distance at 30 fps. It is raised to the power
	/// Time.deltaTime * 30, so the speed does not depend on frame rate.
	/// </summary>
	public float m_LerpRate = 0.7f;

	protected int m_NewTargetPosId;
	protected abstract bool isKnockBack();

 	protected SkillKnockBack() : base() { }

 	protected	override void Start() {
 		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex( effectIndex );
	}

	protected override IEnumerator runImpl() {
		m_TargetChara = selector.getTarget();

		Vector3 targetPos = m_TargetChara.getIconPositon();
		LWFSkillSimple ef = (GameObject.Instantiate( m_Effect.gameObject ) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf( targetPos.x, targetPos.y );
		ef.play();
		while ( ef.isPlaying ) {
			yield return 0;
		}

		GameObject.Destroy( ef.gameObject );

		if ( !isKnockBack() ) {
			yield return StartCoroutine( playFailed() );
			yield break;
		}

		yield return StartCoroutine( playMove() );
		if ( m_TargetChara.isAlive ) {
			battleController.turnPlayer.targetIndex = battleController.turnPlayer.actor.battlePosId;
		}
	}

	protected	virtual	IEnumerator playMove() {
		Vector3 pos = battleController.cardPos[ m_NewTargetPosId ];

		Vector3 basePos = new Vector3( m_TargetChara.transform.localPosition.x, m_TargetChara.transform.localPosition.y );
		float rate = 1f;
		// With the default 0.7, rate falls below 0.01 after 13 frames at 30 fps (0.7^13 ≈ 0.0097).
		// The final position is then set exactly.
		while ( rate > 0.01f ) {
			rate *= Mathf.Pow( m_LerpRate, Time.deltaTime * 30f );
			m_TargetChara.transform.localPosition = Vector3.Lerp( basePos, pos, 1f - rate );
			yield return 0;
		}
		BattleChara change = battleController.getExistCardData( m_NewTargetPosId );

		m_TargetChara.transform.localPosition = pos;
		// The character already at the destination takes the target's old spot and slot id, so the
		// two swap places.
		change.transform.localPosition = basePos;

		change.battlePosId = m_TargetChara.battlePosId;
		m_TargetChara.battlePosId = m_NewTargetPosId;

		battleController.moveCharaList.Add( m_TargetChara );
	}


	protected	virtual	IEnumerator playFailed() {
		Vector3 pos = ( m_TargetChara.transform.localPosition - actor.transform.localPosition ).normalized;
		pos = pos * 200f + m_TargetChara.transform.localPosition;
		Vector3 basePos = new Vector3( m_TargetChara.transform.localPosition.x, m_TargetChara.transform.localPosition.y );
		m_TargetChara.thumImage.charaThumbImage.depthController.addDepth( BattleDefine.DRAG_ITEM_DEPTH );
		float rate = 1f;
		// The first loop moves out to about half of the 200-unit offset (0.7^2 ≈ 0.49 at 30 fps).
		// The second loop lerps by rate itself, so the target eases back to its start.
		while ( rate > 0.5f ) {
			rate *= Mathf.Pow( m_LerpRate, Time.deltaTime * 30f );
			m_TargetChara.transform.localPosition = Vector3.Lerp( basePos, pos, 1f - rate );
			yield return 0;
		}
		while ( rate > 0.01f ) {
			rate *= Mathf.Pow( m_LerpRate, Time.deltaTime * 30f );
			m_TargetChara.transform.localPosition = Vector3.Lerp( basePos, pos,	rate );
			yield return 0;
		}
		m_TargetChara.transform.localPosition = basePos;
		m_TargetChara.thumImage.charaThumbImage.depthController.addDepth( - BattleDefine.DRAG_ITEM_DEPTH );
	}
}
