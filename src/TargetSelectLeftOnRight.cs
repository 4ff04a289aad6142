/*
 * Targets the pivot cell, which is the attack target or the actor, plus its left and right
 * neighbours in the same line. Each candidate passes through addTarget, which filters on active
 * state, self and side relative to the turn player. The list is built before select yields once
 * and ends.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectLeftOnRight : TargetSelectBase {
	public bool m_IsAttackTargetPivot;

	int m_TargetIndex;

	public bool m_IsActor;
	public bool m_IsEnemy;
	public bool m_IsMine;
	public bool m_IsActive;

	List<BattleChara> m_TargetList;

	public override IEnumerator select() {
		this.createList();
		yield return 0;
	}

	public override List<BattleChara> getTargetList() {
		return m_TargetList;
	}

	void createList() {
		this.setTargetIndex();
		this.m_TargetList = new List<BattleChara>();

		this.addTarget(this.battleController.getExistCardData(m_TargetIndex));

		// A remainder of 2 is treated as the right edge and 0 as the left edge, so only the
		// neighbour inside the line is added.
		if(m_TargetIndex % BattleDefine.LINE_CHARA_NUM == 2) {
			//右端だったらもう右はいない
			this.addTarget(this.battleController.getExistCardData(m_TargetIndex - 1));
		} else if(m_TargetIndex % BattleDefine.LINE_CHARA_NUM == 0) {
			//左端だったらもう左はいない
			this.addTarget(this.battleController.getExistCardData(m_TargetIndex + 1));
		} else {
			// A middle cell gets both neighbours.
			this.addTarget(this.battleController.getExistCardData(m_TargetIndex - 1));
			this.addTarget(this.battleController.getExistCardData(m_TargetIndex + 1));
		}
	}

	void setTargetIndex() {
		if(this.m_IsAttackTargetPivot) {
			this.m_TargetIndex = this.skill.actor.deck.targetIndex;
		} else {
			this.m_TargetIndex = this.skill.actor.battlePosId;
		}
	}

	void addTarget(BattleChara target) {
		if(this.m_IsActive && !target.isActive) {
			return;
		}

		// The actor itself is added only when m_IsMine is set and never passes through the side
		// checks below.
		if(target.battleId == this.skill.actor.battleId) {
			if(this.m_IsMine) {
				this.m_TargetList.Add(target);
			}
			return;
		} else {
			// Sides are judged against battleController.isTurnPlayer, not against the skill
			// actor's side.
			if(target.isPlayer == this.battleController.isTurnPlayer) {
				if(this.m_IsActor) {
					this.m_TargetList.Add(target);
				}
			} else {
				if(this.m_IsEnemy) {
					this.m_TargetList.Add(target);
				}
			}
		}
	}

	bool checkIndexOutRange(int i_Offset) {

		return m_TargetIndex + i_Offset < 0 ||
			   m_TargetIndex + i_Offset >= (BattleDefine.FIELD_SIZE);
	}
}
