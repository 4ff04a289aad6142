/*
 * Picks the living character on the enabled sides that is missing the most HP (maxHp - hp). The
 * choice is exposed through getTarget and as a one-element list. Both lists are created in Start
 * and reused on each select.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLargeDamage : TargetSelectBase {

	public bool m_IsActorSide;
	public bool m_IsEnemySide;

	List<BattleChara> m_TargetList;
	BattleChara m_SelectChara;

	List<BattleChara> m_SelectList;

	public override BattleChara getTarget() {
		return this.m_SelectChara;
	}

	public override List<BattleChara> getTargetList() {
		return this.m_SelectList;
	}

	protected override void Start() {
		base.Start();
		this.m_TargetList = new List<BattleChara>();
		this.m_SelectList = new List<BattleChara>();
	}

	public override IEnumerator select() {
		this.m_TargetList.Clear();
		if(this.m_IsActorSide) {
			this.m_TargetList.AddRange(this.playerDeck.aliveList);
		}

		if(this.m_IsEnemySide) {
			this.m_TargetList.AddRange(this.enemyDeck.aliveList);
		}

		// Starting at -1 lets the first candidate win even at full HP, where its damage is 0.
		int max = -1;
		this.m_SelectChara = null;

		this.m_SelectList.Clear();
		foreach(BattleChara chara in this.m_TargetList) {
			int damage = chara.maxHp - chara.hp;
			if(max < damage) {
				max = damage;
				this.m_SelectChara = chara;
			} else if(max == damage) {
				// On a tie, each later character may replace the current pick, so the outcome
				// depends on list order and on the draws.
				if(RandomWrapper.Range(0, 10) >= 5) {
					max = damage;
					this.m_SelectChara = chara;
				}
			}
		}

		// Added even when null, so an empty pool yields a one-element list holding null.
		this.m_SelectList.Add(this.m_SelectChara);
		yield break;
	}
}
