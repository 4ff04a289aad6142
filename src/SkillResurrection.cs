/*
 * Revives the selector's targets with revivalHp hit points. A run plays one effect over each
 * target. Only the first effect's hide-icon callback is set, and it revives the whole list at
 * once, so each target is revived once however many effects play. Afterwards each target is queued
 * on moveCharaList and taken off conditionActors and deadCharaList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillResurrection : SkillBase {
	
	private LWFSkillSimple m_Effect;
	private List<LWFSkillSimple> m_EffectList;
	protected	List<BattleChara> m_TargetList;

	public SkillResurrection() : base() { }

	protected override void Start() {
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex( effectIndex );
	}

	protected override IEnumerator runImpl() {
		createTargetList();
		// A null or empty target list plays the ineffective sequence instead.
		if ( !isTargetExists ) {
			yield return StartCoroutine( runIneffective() );
			yield break;
		}

		createEffect();

		yield return StartCoroutine( runEffect() );

		foreach ( BattleChara target in m_TargetList ) {
			//defPosを直す
			battleController.moveCharaList.Add( target );
			
			//instantDeathが入らないように
			if ( battleController.conditionActors.Contains( target ) ) {
				battleController.conditionActors.Remove( target );
			}
			// List.Remove drops only the first match, so a target listed twice keeps one entry.
			if ( battleController.deadCharaList.Contains( target ) ) {
				battleController.deadCharaList.Remove( target );
			}
		}
	}

	/// <summary>
	/// Subclasses override this to choose who is revived. The list is used as returned.
	/// </summary>
	protected virtual	void	createTargetList() {
		m_TargetList = selector.getTargetList();
	}

	protected	void	resurrection() {
		foreach ( BattleChara t in m_TargetList ) {
			t.resurrect( revivalHp );
		}
	}

	protected	void	createEffect() {
		m_EffectList = new List<LWFSkillSimple>();
		for ( int i = 0; i < m_TargetList.Count; ++i ) {
			Vector3 targetEffectPos = m_TargetList[ i ].getIconPositon();

			LWFSkillHideCallBack ef = (GameObject.Instantiate( m_Effect.gameObject) as GameObject).GetComponent<LWFSkillHideCallBack>();
			ef.load();
			ef.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );

			m_EffectList.Add( ef );

			if ( i != 0 ) {
				continue;
			}
			ef.hideIconCallback = delegate() {
				resurrection();
			};
		}
	}

	protected virtual		IEnumerator	runEffect() {
		for ( int i = 0; i < m_EffectList.Count; ++i ) {
			m_EffectList[ i ].play();
		}
		// Waits on the first effect, whose callback does the reviving, then destroys every effect.
		while ( m_EffectList[ 0 ].isPlaying ) {
			yield return 0;
		}
		foreach ( LWFSkillSimple effect in m_EffectList ) {
			GameObject.Destroy( effect.gameObject );
		}
	}

	/// <summary>
	/// Defaults to 1; subclasses can override it to revive with more.
	/// </summary>
	public	virtual int		revivalHp {
		get {
			return 1;
		}
	}

	public	virtual bool	isTargetExists {
		get {
			if ( m_TargetList == null ) {
				return false;
			}
			if ( m_TargetList.Count <= 0 ) {
				return false;
			}
			return true;
		}
	}
}
