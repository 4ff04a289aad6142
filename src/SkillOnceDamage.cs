/*
 * Deals one hit of attack-based damage to each target the selector returns. A run computes
 * m_FinalDamageList in target order and builds an effect over each target with its damage number.
 * It applies the damage at once, then plays the main effects and waits for the HP bars of active
 * targets. m_FinalDamageList, createEffect and applyDamage all index by position in
 * selector.getTargetList(), so that list must stay the same between these calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillOnceDamage : SkillBase {

 	public float m_DamageRate = 1f;
	/// <summary>
	/// When true, every target takes damage. When false, only targets on the opposite side from the
	/// actor do, though the damage list still holds a value for each target.
	/// </summary>
	public bool m_IsActorSideDamage = true;

 	/// <summary>
 	/// When false, inactive targets get no effect at all.
 	/// </summary>
 	public bool m_IsEmptyEffect = true;

	protected LWFSkillSimple m_Effect;
	protected List<LWFSkillSimple> m_EffectList;
 	
 	protected List<int> m_FinalDamageList;
	protected List<BattleChara> m_ExistList;

 	public List<int> finalDamageList {
 		get {
			return m_FinalDamageList;
		}
 	}

	public SkillOnceDamage() : base() { }

	protected override void Start() {
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex( effectIndex );
		m_FinalDamageList = new List<int>();
	}

	protected override IEnumerator runImpl() {
		if ( selector.getTargetList() == null ) {
			yield return StartCoroutine( runIneffective() );
			yield break;
		}
		if ( selector.getTargetList().Count <= 0 ) {
			yield return StartCoroutine( runIneffective() );
			yield break;
		}

		calcFinalDamage();
		createEffect();

		m_ExistList = selector.getTargetList();

		// Damage lands before the main effect plays, so hit points are already lowered when the
		// bars animate.
		applyDamage();

		yield return StartCoroutine( runMainEffect() );
		yield return StartCoroutine( runDamageEffect() );

		deleteEffectObj();
	}
	//ダメージ計算
	private void calcFinalDamage() {
		m_FinalDamageList.Clear();

		for ( int i = 0; i < selector.getTargetList().Count; ++i ) {
			BattleChara target = selector.getTargetList()[ i ];

			// The skill damage goes through actorCalcDamage for every target. Only active targets
			// also go through calcDamage.
			int finalDamage = actorCalcDamage( skillDamage( target ) );
			if ( !target.isActive ) {
				m_FinalDamageList.Add( finalDamage );
				continue;
			}
			finalDamage = calcDamage( finalDamage, target );
			m_FinalDamageList.Add( finalDamage );
		}
	}


	protected virtual	void	createEffect() {
		m_EffectList = new List<LWFSkillSimple>();
		for ( int i = 0; i < targetList.Count; ++i ) {
			BattleChara target = targetList[ i ];

			if ( ( !m_IsEmptyEffect )&&( !target.isActive )) {
				continue;
			}
			Vector3 targetEffectPos = target.getIconPositon();
			LWFSkillSimple ef = (GameObject.Instantiate( m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
			ef.load();
			ef.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );
			// The number appears only for active targets that checkTarget lets through. It is read
			// at target index i, not at the effect's index.
			if ( ( target.isActive )&&( checkTarget( target ) ) ) {
				
				BattleEffectSimple number = battleController.battleNum.Damage.getBattleNum( m_FinalDamageList[ i ] );
				ef.setDamage( number );
				number.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );
			}

			m_EffectList.Add( ef );
		}
	}

	protected	virtual	IEnumerator	runMainEffect() {
		foreach ( LWFSkillSimple effect in m_EffectList ) {
			effect.play();
		}
		while ( ( m_EffectList.Count > 0 )&&( m_EffectList[ 0 ].isPlaying ) ) {
			yield return 0;
		}
	}

	protected	virtual	IEnumerator	runDamageEffect() {
		if ( !isTargetsActive( m_ExistList )) {
			yield break;
		} 
		foreach ( BattleChara target in m_ExistList ) {
			if ( target.isExists ) {
				StartCoroutine( target.playHpBar() );
			}
		}

		// Waits until every active target's HP bar has finished; inactive targets are ignored.
		while ( !isDamageEffectEnd() ) {
			yield return 0;
		}
	}

	private	bool	isDamageEffectEnd() {
		foreach ( BattleChara target in m_ExistList ) {
			if ( !target.isActive ) {
				continue;
			}
			if ( !target.isFinishHpBarAnim ) {
				return false;
			}
		}
		return true;
	}

	//ダメージの適用
	private void applyDamage() {
		for ( int i = 0; i < targetList.Count; ++i ) {
			BattleChara target = targetList[ i ];

			if ( !checkTarget( target ) ) {
				continue;
			}

			BattleDefine.Condition condition = target.damageTo( actor, m_FinalDamageList[ i ] );
			// A target that no longer exists after the hit is not queued for a condition, even if
			// damageTo returned one.
			if ( !target.isExists ) {
				continue;
			}
			if ( condition != BattleDefine.Condition.NONE ) {
				battleController.conditionActors.Add( target );
			}
		}
	}

	//エフェクト削除
	private	void	deleteEffectObj() {
		foreach ( LWFSkillSimple ef in m_EffectList ) {
			GameObject.Destroy( ef.gameObject );
		}
	}

	//ダメージ計算専用（ダメージ定数計算に使用）
	protected	virtual	int	skillDamage( BattleChara target ) {
		// For example, attack 120 at rate 1.5 gives 180, lowered to ATTACK_MAX if that is smaller.
		return Mathf.Min( BattleDefine.ATTACK_MAX, (int) ( actor.attack * m_DamageRate ) );
	}

	private bool isExistTarget {
		get {
			return( targetList.Count > 0 );
		}
	}

	private bool isTargetsAlive {
		get {
			foreach ( BattleChara chara in targetList ) {
				if ( chara.isAlive ) {
					return true;
				}
			}
			return false;
		}
	}
	
	protected	List<BattleChara> targetList {
		get {
			return selector.getTargetList();
		}
	}

	private	bool	isTargetsActive( List<BattleChara> i_Chara ) {
		foreach ( BattleChara chara in i_Chara ) {
			if ( !chara.isActive ) {
				continue;
			}
			return true;
		}
		return false;
	}

	protected	virtual	bool	checkTarget( BattleChara chara ) {
		if ( m_IsActorSideDamage ) {
			return true;
		}
		if ( actor.isPlayer != chara.isPlayer ) {
			return true;
		}
		return false;
	}	
}
