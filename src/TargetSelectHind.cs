/*
 * Targets the actor's attack target plus the character one line further along the field. The step
 * is +LINE_CHARA_NUM when the target is a player and -LINE_CHARA_NUM otherwise. The list is
 * created in Start and is cleared on each select.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectHind : TargetSelectBase {

	List<BattleChara> m_TargetList;

	public bool m_IsPlayerSide;

	protected override void Start() {
		base.Start();
		m_TargetList = new List<BattleChara>();
	}

	public override IEnumerator select() {
		m_TargetList.Clear();

		BattleChara target = this.battleController.getExistCardData(this.skill.actor.deck.targetIndex);
		m_TargetList.Add(target);
		// The step direction follows the side of the hit target, not the side of the actor.
		int index = target.isPlayer ? BattleDefine.LINE_CHARA_NUM : -1 * BattleDefine.LINE_CHARA_NUM;
		index += this.skill.actor.deck.targetIndex;
		// When the stepped index leaves the field, only the main target remains.
		if(index < 0 || BattleDefine.FIELD_SIZE <= index) {
			yield break;
		}

		BattleChara addTarget = this.battleController.getExistCardData(index);
		// With m_IsPlayerSide false, the extra character is dropped if it belongs to the turn
		// player's side.
		if (m_IsPlayerSide == false && addTarget.isPlayer == this.battleController.isTurnPlayer)
		{
			yield break;
		}

		m_TargetList.Add(addTarget);
	}

	public override List<BattleChara> getTargetList() {
		return this.m_TargetList;
	}
}
