/*
 * Takes the m_Range characters with the highest HP (when m_IsLarge is set) or the lowest HP from
 * the living characters on the enabled sides. The result is a prefix of the sorted pool.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectHPRange : TargetSelectBase {
	public bool m_IsLarge;

	public int m_Range;
	public bool m_IsActorSide;
	public bool m_IsEnemySide;

	private List<BattleChara> m_TargetList;

	protected override void Start() {
		base.Start();
	}

	public override IEnumerator select() {
		this.createList();
		yield break;
	}

	public override List<BattleChara> getTargetList() {
		return this.m_TargetList;
	}

	void createList() {
		List<BattleChara> l_List = new List<BattleChara>();
		if(this.m_IsActorSide) {
			l_List.AddRange(this.playerDeck.aliveList);
		}

		if(this.m_IsEnemySide) {
			l_List.AddRange(this.enemyDeck.aliveList);
		}

		if(this.m_IsLarge) {
			// b.hp - a.hp sorts in descending order; List.Sort is unstable, so the order among
			// equal HP is not fixed.
			l_List.Sort((a, b) => b.hp - a.hp);
		} else {
			l_List.Sort((a, b) => a.hp - b.hp);
		}

		// Caps the count so GetRange stays in bounds; for example, m_Range 5 with 3 candidates
		// takes 3.
		int count = this.m_Range > l_List.Count ? l_List.Count : this.m_Range;
		this.m_TargetList = l_List.GetRange(0, count);

	}
}
