/*
 * Picks one character with the highest attack from the existing characters on the enabled sides.
 * Optional filters require the character to be active, require HP above zero, and exclude the
 * skill actor. The choice is stored in select and exposed as a single target or as a list.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLargeAT : TargetSelectBase {

	public bool m_IsActorSide;
	public bool m_IsEnemySide;
	public bool m_IsMine;
	public bool m_IsAlive;
	public bool m_IsActive;

	List<BattleChara> m_TargetList;
	BattleChara m_SelectChara;

	public override IEnumerator select() {
		this.createList();
		this.m_SelectChara = this.search;
		yield break;
	}

	public override BattleChara getTarget() {
		return this.m_SelectChara;
	}

	/// <summary>
	/// When nothing qualifies, an empty list is returned.
	/// </summary>
	public override List<BattleChara> getTargetList() {
		List<BattleChara> charas = new List<BattleChara>();
		if(this.m_SelectChara == null) {
			return charas;
		}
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

	/// <summary>
	/// sameList is reset to the new leader whenever a strictly higher attack appears and then
	/// collects later characters with equal attack. When it has more than one entry, one of them is
	/// drawn at random.
	/// </summary>
	BattleChara search {
		get {

			BattleChara target = null;
			List<BattleChara> sameList = new List<BattleChara>();

			foreach(BattleChara chara in this.m_TargetList) {
				if (this.m_IsActive && !chara.isActive) {
					continue;
				}
				if (this.m_IsAlive && chara.hp <= 0) {
					continue;
				}
				if(!this.m_IsMine && chara.battleId == this.skill.actor.battleId) {
					continue;
				}

				if(target == null) {
					target = chara;
				} else {
					if(chara.attack == target.attack) {
						sameList.Add(chara);
					} else {
						if(chara.attack > target.attack) {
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
}
