/*
 * Picks the existing character on the enabled sides with the highest HP above zero. With
 * m_IsAntiInstantDeath set, characters whose antibody has the bit of value 2 set are skipped. When
 * nothing qualifies and m_IsHpZeroTarget is set, it falls back to the actor's attack target. The
 * result is exposed as a single target or as a one-element list.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLargeHp : TargetSelectBase {

	public bool m_IsActorSide;
	public bool m_IsEnemySide;
    public bool m_IsHpZeroTarget;

	List<BattleChara> m_TargetList;
	BattleChara m_SelectChara;
    public bool m_IsAntiInstantDeath;

	public override IEnumerator select() {
		this.createList();
		this.m_SelectChara = this.search;
		yield break;
	}

	public override BattleChara getTarget() {
		return this.m_SelectChara;
	}

	/// <summary>
	/// The list always has exactly one entry, which is null when no target was found.
	/// </summary>
	public override List<BattleChara> getTargetList() {
		List<BattleChara> charas = new List<BattleChara>();
		charas.Add(this.m_SelectChara);
		return charas;
	}

	void createList() {
		this.m_TargetList = new List<BattleChara>();
		if(this.m_IsActorSide) {
			this.m_TargetList.AddRange(this.playerDeck.existList);
		}

		if(this.m_IsEnemySide) {
			this.m_TargetList.AddRange(this.enemyDeck.existList);
		}
	}

	BattleChara search {
		get {

			BattleChara target = null;
			List<BattleChara> sameList = new List<BattleChara>();

			// Characters with zero or negative HP are always skipped here; no flag controls this.
			for(int i = 0; i < this.m_TargetList.Count; i++)
			{
				if(this.m_TargetList[i].hp <= 0) {
					continue;
				}
                if(this.m_IsAntiInstantDeath)
                {
                    if((this.m_TargetList[i].cardEntity.antibody & 2) != 0)
                    {
                        continue;
                    }
                }

				if(target == null) {
					target = this.m_TargetList[i];
				} else {
					// sameList restarts at each new strictly higher HP and gathers later equal
					// ones. With more than one entry, one is drawn at random below.
					if(this.m_TargetList[i].hp == target.hp) {
						sameList.Add(this.m_TargetList[i]);
					} else {
						if(this.m_TargetList[i].hp > target.hp) {
							sameList.Clear();
							target = this.m_TargetList[i];
							sameList.Add(target);
						}
					}
				}
			}

			if(sameList.Count > 1) {
				target = sameList[RandomWrapper.Range(0, sameList.Count)];
			}


            // The fallback ignores the HP, side and antibody checks applied above.
            if(target == null && this.m_IsHpZeroTarget) {
                target = this.battleController.getExistCardData(this.skill.actor.deck.targetIndex);
            }
			return target;
            
		}
	}
}
