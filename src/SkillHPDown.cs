/*
 * Lowers the hit points of the selector's targets by a fraction, never below 1. A run copies the
 * targets into its own list and spawns one effect with a number over each target. It plays the
 * effects, lowers hit points and animates the HP bars. It then destroys the effects and empties
 * the list, so the next run starts fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillHPDown : SkillBase {

 	/// <summary>
 	/// The fraction of hit points removed. With m_IsBaseActorHP set, the fraction is taken of the
 	/// actor's hit points for every target instead of each target's own.
 	/// </summary>
 	public float m_DownRate;
 	public bool m_IsBaseActorHP;

	private LWFSkillSimple m_Effect;
	private List<LWFSkillSimple> m_EffectList;
 	protected	List<BattleChara> m_TargetList;
 	
 	public SkillHPDown() : base() { }

	protected override void Start() {
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex( effectIndex );
		m_EffectList = new List<LWFSkillSimple>();
		m_TargetList = new List<BattleChara>();
	}

	protected override IEnumerator runImpl() {
		m_TargetList.AddRange( selector.getTargetList() );

		createEffect();

		if ( m_EffectList.Count == 0 ) {
			yield break;
		}

		yield return StartCoroutine( playEffect() );

		apply();

		yield return StartCoroutine( playHPDown() );

		destroyEffect();
		m_TargetList.Clear();
	}

	private void createEffect() {
 		foreach ( BattleChara t in m_TargetList ) {
 			Vector3 targetEffectPos	= t.getIconPositon();
			LWFSkillSimple ef = (GameObject.Instantiate( m_Effect.gameObject ) as GameObject).GetComponent<LWFSkillSimple>();
			ef.load();
			ef.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );

			// The shown number is clamped to hp - 1 to match apply, which stops at 1. For example,
			// actor-based damage of 30 against a 10 hp target shows 9.
			int downValue = Mathf.Min( downNum( t ), t.hp - 1 );
 			BattleEffectSimple number = setNum( ef, downValue );
			number.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );

			m_EffectList.Add( ef );
		}
 	}

	protected virtual BattleEffectSimple setNum( LWFSkillSimple ef, int value ) {
		BattleEffectSimple number = this.battleController.battleNum.HpDown.getBattleNum( value );
		ef.setHpDownNum( number );
		return number;
	}

	private IEnumerator playEffect() {
		foreach ( LWFSkillSimple effect in m_EffectList ) {
			effect.play();
		}
		while ( m_EffectList[ 0 ].isPlaying ) {
			yield return 0;
		}
	}

	private void apply() {
		// Computed once, because with m_IsBaseActorHP every target takes the same amount. An actor
		// at 200 hp with rate 0.5 deals 100 to each target, so a target at 50 hp drops to 1.
		int actorDmg = m_IsBaseActorHP ? downNum( actor ) : 0;
		foreach ( BattleChara target in m_TargetList ) {
			if ( target.hp <= 0 ) {
				continue;
			}
			int dmg = m_IsBaseActorHP ? actorDmg : downNum( target );
			if ( target.hp - dmg <= 0 ) {
				target.hp = 1;
				continue;
			}
			target.hp -= dmg;
		}
	}

	private IEnumerator playHPDown() {
		foreach ( BattleChara chara in m_TargetList ) {
			StartCoroutine( chara.playHpBar() );
		}
		// Waits only on the first target's bar; all bars start together.
		while ( !m_TargetList[0].isFinishHpBarAnim ) {
			yield return 0;
		}
	}

	private void destroyEffect() {
		foreach ( LWFSkillSimple e in m_EffectList ) {
			GameObject.Destroy( e.gameObject );
		}
		m_EffectList.Clear();
	}

	public virtual int downNum( BattleChara chara ) {
		float actualDownNum;
		if ( m_IsBaseActorHP ) {
			actualDownNum = actor.hp * m_DownRate;
		} else {
			actualDownNum = chara.hp * m_DownRate;
		}
		// Truncates toward zero: 99 hp at rate 0.25 gives 24.
		return ( int ) actualDownNum;
	}
}
