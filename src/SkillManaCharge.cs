/*
 * Fills the actor's own mana gauge by m_BoostMana. If the gauge is already full, only the
 * ineffective sequence plays. Otherwise the run spawns one effect per icon that will fill, raises
 * the deck's mana and plays the effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillManaCharge : SkillBase {
 	public int m_BoostMana;

	private LWFSkillSimple m_Effect;
	private List<LWFSkillSimple> m_EffectList;

	public SkillManaCharge() : base() { }

	protected override void Start() {
		base.Start();
		m_Effect = loadEffectIndex( effectIndex );
	}

	protected override IEnumerator runImpl() {
		int mana = actor.deck.mana;
		if ( mana >= BattleDefine.MANA_MAX ) {
			yield return StartCoroutine( runIneffective() );
			yield break;
		}
		
		m_EffectList = new List<LWFSkillSimple>();

		// For example, with MANA_MAX at 10, mana at 8 and a boost of 3, two effects are placed on
		// icons 8 and 9, while the deck itself receives the full 3.
		int addMana = Mathf.Min( m_BoostMana, BattleDefine.MANA_MAX - mana );
		for ( int i = 0; i < addMana; ++i ) {
			Vector3 targetEffectPos	= actor.deck.headerInfo.getManaIconPos( mana + i );

			LWFSkillMana ef = (GameObject.Instantiate( m_Effect.gameObject ) as GameObject).GetComponent<LWFSkillMana>();
			ef.load();
			ef.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );
			ef.mana = actor.deck.headerInfo[ mana + i ];

			m_EffectList.Add( ef );
		}

		actor.deck.mana += m_BoostMana;
		actor.deck.updateMana();
		yield return StartCoroutine( runEffect() );

		for ( int i = 0; i < m_EffectList.Count; ++i ) {
			GameObject.Destroy( m_EffectList[ i ].gameObject );
		}
		m_EffectList.Clear();
	}

	protected	virtual	IEnumerator	runEffect() {
		for ( int i = 0; i < m_EffectList.Count; ++i ) {
			m_EffectList[ i ].play();
		}
		// Waits on the last effect, which was started last.
		while ( m_EffectList[ m_EffectList.Count - 1 ].isPlaying ) {
			yield return 0;
		}
	}
}
