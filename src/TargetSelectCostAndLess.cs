/*
 * Lists living characters on the enabled sides whose card cost is at most m_Cost. It then adds the
 * actor's current attack target if that card's cost also fits and it is not already listed.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectCostAndLess : TargetSelectBase {
	public int m_Cost;
	public bool m_IsActorSide;
	public bool m_IsEnemySide;

	private List<BattleChara> m_TargetList;

	public override IEnumerator select() {
		this.createList();
		yield break;
	}

	public override List<BattleChara> getTargetList() {
		return this.m_TargetList;
	}

	//コスト条件以下のカードをリストアップ
	void createList() {
		this.m_TargetList = new List<BattleChara>();
		if(this.m_IsActorSide) {
			this.m_TargetList.AddRange(this.playerDeck.aliveList);
		}
		if(this.m_IsEnemySide) {
			this.m_TargetList.AddRange(this.enemyDeck.aliveList);
		}

		// Drops every card costing more than m_Cost; with m_Cost 3, a cost-3 card stays and a
		// cost-4 card goes.
		this.m_TargetList.RemoveAll(x => this.m_Cost < x.battleCardData.cardEntity.param.cost);


		// The attack target is checked without side or alive filters, and its cost is read through
		// cardData.param rather than the battleCardData path used above.
		BattleChara target = this.battleController.getExistCardData(this.skill.actor.deck.targetIndex);
		if(target.cardData.param.cost <= this.m_Cost && this.m_TargetList.Contains(target) == false) {
			this.m_TargetList.Add(target);
		}
	}
}
