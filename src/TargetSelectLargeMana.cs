/*
 * Picks the existing, living character on the enabled sides whose native skill has the highest
 * mana cost. Characters with no native skill, or with a cost of zero or less, are skipped. The
 * result is exposed as a single target or as a one-element list.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLargeMana : TargetSelectBase {

	public bool m_IsActorSide;
	public bool m_IsEnemySide;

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
	/// The list always has one entry, which is null when nothing qualified.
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

			foreach(BattleChara chara in this.m_TargetList) {
				if(chara.hp <= 0) {
					continue;
				}
				// This check must come first because the comparison below calls getManaCost on
				// both characters.
				if(chara.skillNative == null) {
					continue;
				}
				if(chara.skillNative.getManaCost() <= 0) {
					continue;
				}

				if(target == null) {
					target = chara;
				} else {
					int cost1 = chara.skillNative.getManaCost();
					int cost2 = target.skillNative.getManaCost();
					// sameList restarts at each strictly higher cost and collects later equal
					// costs, and the random draw below picks among them.
					if(cost1 == cost2) {
						sameList.Add(chara);
					} else {
						if(cost1 > cost2) {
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
