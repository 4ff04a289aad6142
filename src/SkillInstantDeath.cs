/*
 * Kills targets outright. A run filters the selector's targets and spawns an effect over each
 * active one, or over the first only when the selector has a single target. Each effect's
 * hide-icon callback calls apply, which runs instantDeath on the whole filtered list. After
 * playback, targets that still exist go on deadCharaList. If the selector list or the filtered
 * list is empty, the run is marked failed and the ineffective sequence plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillInstantDeath : SkillBase {
 	protected LWFSkillHideCallBack m_Effect;
	protected	List<LWFSkillHideCallBack> m_EffectList;
	protected	List<BattleChara> m_TargetList;

 	/// <summary>
 	/// When set, every filtered target is also added to conditionActors after playback, whether or
 	/// not it still exists.
 	/// </summary>
 	public bool isTargetAddCondition;
 	private bool m_IsFailed;
 	
 	public SkillInstantDeath() : base() { }

 	/// <summary>
 	/// True after a run that found no targets or no unfiltered targets; it is cleared at the start
 	/// of each run.
 	/// </summary>
 	public bool isFailed {
 		get {
 			return m_IsFailed;
 		}
 	}

 	protected override void Start() {
 		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex( effectIndex ) as LWFSkillHideCallBack;
		m_TargetList = new List<BattleChara>();
	}

	protected override IEnumerator runImpl() {
		m_IsFailed = false;
		if ( selector.getTargetList().Count <= 0 ) {
			m_IsFailed = true;
			yield return StartCoroutine( runIneffective() );
			yield break;
		}

		setUpTargetList();
		if ( m_TargetList.Count <= 0 ) {
			m_IsFailed = true;
			yield return StartCoroutine( runIneffective() );
			yield break;
		}

		setUpEffect();

		yield return StartCoroutine( playEffect() );
		destroyEffect();

		// This is reached even when no effect was created because every target was inactive. In
		// that case apply never ran, yet existing targets are still listed as dead.
		foreach ( BattleChara target in m_TargetList ) {
			if ( target.isExists ) {
				this.battleController.deadCharaList.Add( target );
			}
			if ( isTargetAddCondition ) {
				this.battleController.conditionActors.Add( target );
			}
		}

		m_TargetList.Clear();
	}


	private void setUpEffect() {
		m_EffectList = new List<LWFSkillHideCallBack>();
 		if ( selector.getTarget() != null ) {
			if ( m_TargetList.Count <= 0 ) {
				return;
			}
			BattleChara downTarget = m_TargetList[ 0 ];
 			if ( !downTarget.isActive ) {
 				return;
 			}
 			createEffect( downTarget );
 			return;
 		}

 		foreach ( BattleChara chara in m_TargetList ) {
 			if ( !chara.isActive ) {
 				continue;
 			}
 			createEffect( chara );
 		}
	}

 	private void createEffect( BattleChara i_TargetChara ) {
 		Vector3 targetPos = i_TargetChara.getIconPositon();

		LWFSkillHideCallBack ef = (GameObject.Instantiate( m_Effect.gameObject ) as GameObject).GetComponent<LWFSkillHideCallBack>();
		ef.load();
		ef.repositionMoveToLwf( targetPos.x, targetPos.y );
		// Each callback runs apply over the whole list. With several effects, instantDeath is
		// called on every target once per effect that fires.
		ef.hideIconCallback = delegate() {
			apply();
		};
		m_EffectList.Add( ef );
	}

	protected	virtual	void	setUpTargetList() {
		m_TargetList.Clear();
 		if ( selector.getTarget() != null ) {
			BattleChara target = selector.getTarget();
			if ( target.cardEntity == null ) {
				return;
			}
			// Targets whose antibody has bit value 2 set are dropped, as are targets without a
			// card entity.
			if ( ( target.cardEntity.antibody & 2 ) == 0 ) {
 				m_TargetList.Add( selector.getTarget() );
 			}
			return;
 		}

 		foreach ( BattleChara chara in selector.getTargetList() ) {
			if ( chara.cardEntity == null ) {
				continue;
			}
 			if ( ( chara.cardEntity.antibody & 2 ) == 0 ) {
 				m_TargetList.Add( chara );
 			}
 		}
 	}


	private	IEnumerator playEffect() {
		if ( m_EffectList.Count <= 0 ) {
			yield break;
		}
		foreach ( LWFSkillHideCallBack ef in m_EffectList ) {
			ef.play();
		}
		while ( m_EffectList[ 0 ].isPlaying ) {
			yield return 0;
		}
		yield break;
	}

	private	void	destroyEffect() {
		foreach ( LWFSkillSimple e in m_EffectList ) {
			Destroy( e.gameObject );
		}
		m_EffectList.Clear();
	}

	private	void	apply() {
		foreach ( BattleChara target in m_TargetList ) {
			target.instantDeath();
		}
	}
}
