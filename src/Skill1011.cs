/*
 * A knock-back variant that decides whether and where a target is pushed on a grid indexed by
 * battlePosId, and plays a bump animation when the push fails.
 */
using System.Collections;
using UnityEngine;

public class Skill1011 : SkillKnockBack
{
	protected override bool isKnockBack()
	{
		// Column and row of the actor; only the column is used below.
		int[] actorCell = new int[]
		{
			this.actor.battlePosId % BattleDefine.LINE_CHARA_NUM,
			this.actor.battlePosId / BattleDefine.LINE_CHARA_NUM
		};
		// The destination starts at the target's current position, and each branch then changes
		// it.
		int battlePosId = this.m_NewTargetPosId = this.m_TargetChara.battlePosId;
		int offset = battlePosId - this.actor.battlePosId;
		int distance = Mathf.Abs(offset);
		// Neighbouring indices push the target one more cell the same way, unless the actor's
		// column is 1. Example: actor 4 and target 5 give offset 1 and destination 6.
		if (distance == 1)
		{
			if (actorCell[0] == 1)
			{
				return false;
			}
			this.m_NewTargetPosId = battlePosId + offset;
		}
		else
		{
			// Otherwise the target is pushed one line further from the actor, and the push fails
			// if that leaves the field.
			this.m_NewTargetPosId = ((offset >= 0) ? (battlePosId + BattleDefine.LINE_CHARA_NUM) : (battlePosId - BattleDefine.LINE_CHARA_NUM));
			if (this.m_NewTargetPosId < 0 || this.m_NewTargetPosId >= BattleDefine.FIELD_SIZE)
			{
				return false;
			}
		}
		// The push succeeds only if the destination cell holds no card.
		return this.battleController.getCardData(this.m_NewTargetPosId) == null;
	}

	protected override IEnumerator playFailed()
	{
		// Direction from actor to target; any vertical component clears the horizontal one, so the
		// bump runs straight.
		Vector3 pos = (this.m_TargetChara.transform.localPosition - this.actor.transform.localPosition).normalized;
		if (pos.y != 0f)
		{
			pos.x = 0f;
		}
		pos = pos * 200f + this.m_TargetChara.transform.localPosition;
		Vector3 basePos = new Vector3(this.m_TargetChara.transform.localPosition.x, this.m_TargetChara.transform.localPosition.y);
		// Raised above other icons for the animation and lowered by the same amount at the end.
		this.m_TargetChara.thumImage.charaThumbImage.depthController.addDepth(BattleDefine.DRAG_ITEM_DEPTH);
		float rate = 1f;
		// The icon moves to the midpoint toward a point 200 units out while rate falls from 1 to
		// 0.5, then returns while rate falls to 0.01. Each frame multiplies rate by m_LerpRate
		// raised to deltaTime × 30, which keeps the timing independent of frame rate; m_LerpRate
		// must be below 1 for the loops to end.
		while (rate > 0.5f)
		{
			rate *= Mathf.Pow(this.m_LerpRate, Time.deltaTime * 30f);
			this.m_TargetChara.transform.localPosition = Vector3.Lerp(basePos, pos, 1f - rate);
			yield return null;
		}
		while (rate > 0.01f)
		{
			rate *= Mathf.Pow(this.m_LerpRate, Time.deltaTime * 30f);
			this.m_TargetChara.transform.localPosition = Vector3.Lerp(basePos, pos, rate);
			yield return null;
		}
		this.m_TargetChara.transform.localPosition = basePos;
		this.m_TargetChara.thumImage.charaThumbImage.depthController.addDepth(-BattleDefine.DRAG_ITEM_DEPTH);
		yield break;
	}
}
