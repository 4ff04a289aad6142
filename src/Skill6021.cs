/*
 * A passive attack-up that scales with the number of conditionActors on this actor's side.
 * isUsablePassive stores that count and refuses when the count is zero or the actor is dead.
 */
using UnityEngine;
using calvonor.lwfEx;

public class Skill6021 : SkillATUp {

	private	int	m_Count;

	protected override void Start(){
		base.Start();
		selector.skill = this;
	}

	public override bool isUsablePassive(){
		if( !m_Actor.isAlive ) {
			return false;
		}

		int count = 0;

		for ( int i=0; i < battleController.conditionActors.Count; i++ ) {
			BattleChara	actor = battleController.conditionActors[i];

			if( this.actor.isPlayer != actor.isPlayer ) {
				continue;
			}

			count++;
		}

		if( count == 0 ) {
			return false;
		}

		m_Count = count;

		return true;
	}

	protected override int skillNum {
		// Truncated product; for example, attack 200 with two same-side characters and a rate of
		// 0.1 gives 40.
		get { return (int)( actor.attack * (m_Count * m_UpRate) ); }
	}
}
