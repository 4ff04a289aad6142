/*
 * Builds a straight line of grid cells that starts at the actor's attack target and keeps stepping
 * by the actor-to-target offset until it leaves a bounds box widened by m_LimitCount. select fills
 * only m_IndexList. getTargetList turns those cells into characters on demand, skipping cells
 * whose toBattlePosId is negative.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectIndexAttackDir : TargetSelectBase {

	public int m_LimitCount;

	List<BattleChara> m_TargetList;
	List<BattleCharaIndex> m_IndexList;

	protected override void Start() {
		base.Start();
		m_TargetList = new List<BattleChara>();
		m_IndexList = new List<BattleCharaIndex>();
	}

	public override List<BattleChara> getTargetList() {
		// Because select clears m_TargetList, the first read after a select rebuilds it from
		// m_IndexList.
		if(this.m_TargetList.Count == 0) {
			this.addTargetList();
		}
		return this.m_TargetList;
	}

	public List<BattleCharaIndex> getIndexList() {
		return m_IndexList;
	}

	public override IEnumerator select() {
		this.setIndexList();
		yield break;
	}

	void setIndexList() {
		m_TargetList.Clear();
		m_IndexList.Clear();

		BattleCharaIndex actorIndex = new BattleCharaIndex(this.skill.actor.battlePosId);
		BattleCharaIndex firstIndex = new BattleCharaIndex(this.skill.actor.deck.targetIndex);
		// diff is the step vector; for example, an actor at (1,2) with a target at (1,1) gives
		// diff (0,-1).
		BattleCharaIndex diff = firstIndex - actorIndex;
		this.m_IndexList.Add(firstIndex);

		BattleCharaIndex targetIndex = firstIndex + diff;
		while(true) {
			// x must lie in [-m_LimitCount, 3 + m_LimitCount) and y in [-m_LimitCount, 4 +
			// m_LimitCount). In the example above with m_LimitCount 0, (1,0) is added and (1,-1)
			// stops the loop.
			if(targetIndex.x < (0 - m_LimitCount) || (3 + m_LimitCount) <= targetIndex.x) {
				break;
			}
			if(targetIndex.y < (0 - m_LimitCount) || (4 + m_LimitCount) <= targetIndex.y) {
				break;
			}
			this.m_IndexList.Add(targetIndex);
			targetIndex += diff;
		}
	}

	void addTargetList() {
		for(int i = 0; i < this.m_IndexList.Count; i++) {
			int id = this.m_IndexList[i].toBattlePosId();
			if(id < 0) {
				continue;
			}
			this.m_TargetList.Add(this.battleController.getExistCardData(id));
		}
	}
}
