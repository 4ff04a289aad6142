/*
 * Picks up to m_Range distinct characters with the most moves (getMoveCount) from the existing
 * characters on the enabled sides. Each pass of search rescans the whole pool, skips characters
 * already chosen, and returns the top one. Optional filters exclude the skill actor, inactive
 * characters and characters that are not alive.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLargeMoveDirRange : TargetSelectBase {
	public int m_Range;
	public bool m_IsMine;
	public bool m_IsActorSide;
	public bool m_IsEnemySide;
	public bool m_IsActive;
	public bool m_IsAlive;

	List<BattleChara> m_TargetList;
	List<BattleChara> m_SearchList;

	protected override void Start() {
		base.Start();
		this.m_TargetList = new List<BattleChara>();
		this.m_SearchList = new List<BattleChara>();
	}

	public override IEnumerator select() {
		this.createList();
		yield break;
	}

	public override List<BattleChara> getTargetList() {
		return this.m_TargetList;
	}

	void createList() {
		this.m_TargetList.Clear();
		this.m_SearchList.Clear();
		if(this.m_IsActorSide) {
			this.m_SearchList.AddRange(this.playerDeck.existList);
		}

		if(this.m_IsEnemySide) {
			this.m_SearchList.AddRange(this.enemyDeck.existList);
		}

		// A null result, once the pool is used up, adds nothing, so m_Range 3 with two eligible
		// characters yields two entries.
		for(int i = 0; i < this.m_Range; i++) {
			BattleChara target = this.search;
			if(target != null) {
				this.m_TargetList.Add(target);
			}
		}
	}

	BattleChara search {
		get {

			BattleChara target = null;
			List<BattleChara> sameList = new List<BattleChara>();

			foreach(BattleChara chara in this.m_SearchList) {
				if(!this.m_IsMine && chara.battleId == this.skill.actor.battleId) {
					continue;
				}
				if(this.m_IsActive && !chara.isActive) {
					continue;
				}
				if(this.m_IsAlive && !chara.isAlive) {
					continue;
				}

				// Skipping picked characters by battleId is what makes each pass return a
				// different character.
				if(this.getIsExist(chara)) {
					continue;
				}

				// The first candidate also enters sameList here, so the random draw covers every
				// character tied at the highest move count.
				if(target == null) {
					target = chara;
					sameList.Add(target);
				} else {
					if(chara.getMoveCount() == target.getMoveCount()) {
						sameList.Add(chara);
					} else {
						if(chara.getMoveCount() > target.getMoveCount()) {
							sameList.Clear();
							target = chara;
							sameList.Add(target);
						}
					}
				}
			}

			if(sameList.Count > 1) {
				target = sameList[RandomWrapper.Range(0, sameList.Count)];
			}

			return target;
        }
    }

    //重複してないか
    bool getIsExist(BattleChara chara)
    {
        for(int i = 0; i < this.m_TargetList.Count; i++)
        {
            if(this.m_TargetList[i].battleId == chara.battleId)
            {
                return true;
            }
        }
        return false;
    }
}
