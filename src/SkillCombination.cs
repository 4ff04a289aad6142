/*
 * Runs a fixed list of skills as one. At Start it hands its own skillEntity and actor to every
 * child. Each run then lets each child pick targets with its selector and run, one child after
 * another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillCombination : SkillBase {

	public SkillBase[] m_Skills;

	public SkillCombination() : base() { }

	protected override void Start() {
		base.Start();
		selector.skill = this;
		initialize();
	}

	protected override IEnumerator runImpl() {
		if ( m_Skills == null ) {
			yield break;
		}

		for ( int i = 0 ; i < m_Skills.Length ; ++i ) {
			yield return StartCoroutine( m_Skills[ i ].selector.select() );
			yield return StartCoroutine( m_Skills[ i ].subrogate() );
		}
	}

	private void initialize() {
		if ( m_Skills == null ) {
			Debug.LogWarning( "SkillArray is Null" );
			return;
		}

		for ( int i = 0; i < m_Skills.Length; ++i ) {
			// These values are copied only once, at Start; if actor changes here later, the
			// children keep the old one.
			m_Skills[ i ].skillEntity = skillEntity;
			m_Skills[ i ].actor = actor;
		}
	}
}
