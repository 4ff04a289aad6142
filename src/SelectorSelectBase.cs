/*
 * Holds a list of target selectors chosen by index. initialize gives every selector the actor's
 * skillNative, or skillAttack when that is null. select(i) returns entry i, and an index at or
 * past Count falls back to entry 0 with a warning; for example, select(3) on three entries returns
 * entry 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Selector select base.
/// </summary>
public class SelectorSelectBase : MonoBehaviour {
	public List<TargetSelectBase> m_SelectorList;

	public virtual void initialize( BattleChara actor ){
		if( m_SelectorList == null ) {
			Debug.LogWarning( "Selector List is Null" );
			return;
		}
		
		for ( int i = 0; i < m_SelectorList.Count; i++ ) {
			if( actor.skillNative == null ) {
				m_SelectorList[i].skill = actor.skillAttack;	
			}
			else {
				m_SelectorList[i].skill = actor.skillNative;
			}
		}
	}
	
	// 外部から指示でIndexで選ぶ
	public TargetSelectBase select( int i_Index ){
		if( m_SelectorList == null ) {
			Debug.LogWarning( "Selector List is Null" );
			return null;
		}
		
		if( i_Index >= m_SelectorList.Count ) {
			Debug.LogWarning( "out of index > " + i_Index + "force select index > 0" );
			return m_SelectorList[0];
		}
		
		return m_SelectorList[i_Index];
	}
}
