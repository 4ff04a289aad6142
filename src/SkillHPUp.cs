/*
 * Raises the hit points of the selector's targets. A run fills m_UpHPList with one amount per
 * target, in target order, and builds an effect over each target showing that amount. It plays the
 * effects, adds the amounts and animates the HP bars. It then destroys the effects and resets
 * hpValue. The two lists are read by the same index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillHPUp : SkillBase {

 	public float m_UpRate;
 	/// <summary>
 	/// When true, each amount is capped at the target's missing hit points. When false, the full
 	/// amount is added.
 	/// </summary>
 	public bool m_IsHeal = true;

	private LWFSkillSimple m_Effect;
	private List<LWFSkillSimple> m_EffectList;

 	protected	List<BattleChara> m_TargetList;
 	protected	List<int> m_UpHPList;
 	private int m_HpValue;

 	/// <summary>
 	/// A nonzero value replaces the attack-based amount in calcUpHP. It is reset to 0 only when a
 	/// run gets past the empty-effect check.
 	/// </summary>
 	public int hpValue {
 		set {
 			m_HpValue = value;
 		}
 		get {
 			return m_HpValue;
 		}
 	}
 	
 	public SkillHPUp() : base() { }

	protected override void Start() {
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex( effectIndex );
		m_EffectList = new List<LWFSkillSimple>();
		m_UpHPList = new List<int>();
	}

	protected override IEnumerator runImpl() {
		m_TargetList = selector.getTargetList();

		setNum();

		for ( int i = 0; i < m_TargetList.Count; ++i ) {
			Vector3 targetEffectPos = m_TargetList[ i ].getIconPositon();

			LWFSkillSimple ef = (GameObject.Instantiate( m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
			ef.load();
			ef.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );

			BattleEffectSimple number = battleController.battleNum.HpUp.getBattleNum( m_UpHPList[ i ] );
			number.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );
			ef.setHpUpNum( number );

			m_EffectList.Add( ef );
		}

		if ( m_EffectList.Count == 0 ) {
			yield break;
		}

		yield return StartCoroutine( playEffect() );

		for ( int i = 0; i < m_TargetList.Count; ++i ) {
			int change = m_UpHPList[ i ];
			// Amounts of zero are skipped, for example a target already at full hp when m_IsHeal
			// is set.
			if ( change == 0 ) {
				continue;
			}

			//HP回復
			m_TargetList[ i ].hp += change;
		}

		yield return StartCoroutine( playHPUp() );
		
		for ( int i = 0; i < m_EffectList.Count; ++i ) {
			GameObject.Destroy( m_EffectList[ i ].gameObject );
		}
		m_EffectList.Clear();
		hpValue = 0;
	}

	private IEnumerator playEffect() {
		foreach ( LWFSkillSimple effect in m_EffectList ) {
			effect.play();
		}
		while ( m_EffectList[ 0 ].isPlaying ) {
			yield return 0;
		}
	}

	private IEnumerator playHPUp() {
		foreach ( BattleChara chara in m_TargetList ) {
			StartCoroutine( chara.playHpBar() );
		}
		while ( !m_TargetList[0].isFinishHpBarAnim ) {
			yield return 0;
		}
	}

	private void setNum() {
		m_UpHPList.Clear();
		for ( int i = 0; i < m_TargetList.Count; ++i ) {
			BattleChara t = m_TargetList[ i ];
			int up = calcUpHP( t );
			if ( m_IsHeal ) {
				// For example, attack 80 at rate 0.5 gives 40, but a target at 90 of 100 hp
				// receives only 10.
				int realUp = t.maxHp - t.hp;
				m_UpHPList.Add( up < realUp ? up : realUp );
			} else {
				m_UpHPList.Add( up );
			}
		}
	}

 	public virtual int calcUpHP( BattleChara target ) {
 		if ( hpValue == 0 ) {
			return ( int ) ( actor.attack * m_UpRate );
 		} else {
 			return hpValue;
		}
 	}
}
