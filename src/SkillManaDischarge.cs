/*
 * Drains mana from the opposing deck, chosen by the actor's side. If that deck is empty, the
 * ineffective sequence plays. Otherwise an effect is bound to each icon being emptied, from the
 * top down. The mana is then lowered, and the effects play and are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillManaDischarge : SkillBase {
 	public	int m_Num;

	private LWFSkillSimple		m_Effect;
	private List<LWFSkillSimple>	m_EffectList;
	
	public SkillManaDischarge() : base() { }

	private BattleDeck targetDeck {
		get {
			return actor.isPlayer ? battleController.enemyDeck : battleController.playerDeck;
		}
	}

	protected override void Start() {
		base.Start();
		m_Effect = loadEffectIndex( effectIndex );
	}

	protected override IEnumerator runImpl() {
		int mana = targetDeck.mana;
		if ( mana <= 0 ) {
			yield return StartCoroutine( runIneffective() );
			yield break;
		}
		
		// Takes the smaller of m_Num and the current mana. With 5 mana and m_Num 2, it drains 2;
		// with 2 mana and m_Num 3, it also drains 2.
		int num = mana - m_Num > 0 ? m_Num : mana;
		// The effects are bound before the mana drops, so they point at icons that are still
		// filled.
		setUpEffect( mana, num );
		updateMana( -num );	
		
		yield return StartCoroutine( playEffect() );
		destroyEffect();

		yield return 0;
 	}

	private void updateMana( int i_Num ) {
		targetDeck.mana += i_Num;
		targetDeck.updateMana();
	}

 	private void setUpEffect( int i_Mana, int i_Num ) {
 		m_EffectList = new List<LWFSkillSimple>();
 		if ( i_Mana <= 0 ) {
			createEffect( targetDeck, 0 );
 			return;
 		}
 
 		// Counts down from the highest filled icon: mana 5 and num 2 give icon indices 4 and 3.
 		for ( int i = i_Mana; i > i_Mana - i_Num; -- i ) {
			createEffect( targetDeck, i - 1 );
 		}
 	}
  
	private void createEffect( BattleDeck i_TargetDeck, int i_Index ) {
		Vector3 targetEffectPos	= i_TargetDeck.headerInfo.getManaIconPos( i_Index );
		LWFSkillMana ef = (GameObject.Instantiate( m_Effect.gameObject ) as GameObject).GetComponent<LWFSkillMana>();
		ef.load();
		ef.repositionMoveToLwf( targetEffectPos.x, targetEffectPos.y );
		ef.mana = targetDeck.headerInfo[ i_Index ];
		m_EffectList.Add( ef );
 	}

	private	IEnumerator		playEffect() {
		for ( int i = 0; i < m_EffectList.Count; ++i ) {
			m_EffectList[ i ].play();
		}
		while ( m_EffectList[ m_EffectList.Count - 1 ].isPlaying ) {
			yield return 0;
		}
		yield return 0;
	}

 	private void destroyEffect() {
 		for ( int i = 0; i < m_EffectList.Count; ++i ) {
 			GameObject.Destroy( m_EffectList[ i ].gameObject );
 		}
 		m_EffectList.Clear();
 	}

}
