/*
 * Moves the selected characters one line across the field during an animation, then swaps their
 * board positions and raises the attack of revealed allies. runImpl sorts the targets and
 * setNewPosId plans their destinations. The effect's four move-icon events call hideAndMove, which
 * hides each group as it moves and shows the previous group at its destination. After the effect
 * ends, positions are swapped in data and on screen, playATUP boosts the collected allies, and the
 * actor's target index follows the original attack target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill1009 : SkillBase
{
	/// <summary>
	/// Effect index of the attack-up animation, loaded in Start along with the main effect.
	/// </summary>
	public int m_ATUPEffectIndex;

	private LWFSkillSimple m_Effect;

	private LWFSkillSimple m_ATUPEffect;

	private List<BattleChara> m_TargetList;

	/// <summary>
	/// Characters on the actor's side that were revealed during the animation; they receive the
	/// attack boost.
	/// </summary>
	private List<BattleChara> m_ATList;

	/// <summary>
	/// Destination position for each entry of m_TargetList, in the same order.
	/// </summary>
	private List<int> m_NewPosId;

	/// <summary>
	/// Positions already claimed during planning; a later target whose destination is in this list
	/// stays where it is.
	/// </summary>
	private List<int> m_OstaclePosId;

	private List<LWFSkillSimple> m_EffectList;

	/// <summary>
	/// Indices into m_TargetList of the targets whose destination differs from their current
	/// position.
	/// </summary>
	private List<int> m_MoveIndex;

	/// <summary>
	/// Indices hidden by the previous hideAndMove call; they are shown at their destinations on the
	/// next call.
	/// </summary>
	private List<int> m_HideIndex;

	protected override void Start()
	{
		base.Start();
		this.selector.skill = this;
		this.m_Effect = this.loadEffectIndex(this.effectIndex);
		this.m_ATUPEffect = this.loadEffectIndex(this.m_ATUPEffectIndex);
		this.m_ATList = new List<BattleChara>();
		this.m_EffectList = new List<LWFSkillSimple>();
		this.m_NewPosId = new List<int>();
		this.m_OstaclePosId = new List<int>();
		this.m_MoveIndex = new List<int>();
		this.m_HideIndex = new List<int>();
	}

	protected override IEnumerator runImpl()
	{
		this.m_TargetList = this.selector.getTargetList();
		this.m_ATList.Clear();
		BattleChara attackTarget = this.battleController.getExistCardData(this.actor.deck.targetIndex);
		// A dead attack target is added so that it moves with the rest and the target index can
		// follow it.
		if (!attackTarget.isAlive)
		{
			this.m_TargetList.Add(attackTarget);
		}
		// Targets nearest the direction of movement come first, so they claim their destinations
		// before the targets behind them. A player actor moves targets toward lower positions, so
		// the order is ascending; otherwise it is descending.
		if (this.actor.isPlayer)
		{
			this.m_TargetList.Sort(delegate(BattleChara a, BattleChara b)
			{
				return a.battlePosId - b.battlePosId;
			});
		}
		else
		{
			this.m_TargetList.Sort(delegate(BattleChara a, BattleChara b)
			{
				return b.battlePosId - a.battlePosId;
			});
		}
		this.setNewPosId();
		this.m_MoveIndex.Clear();
		for (int i = 0; i < this.m_TargetList.Count; i++)
		{
			// Only targets that actually change position are animated and registered in
			// moveCharaList.
			if (this.m_TargetList[i].battlePosId != this.m_NewPosId[i])
			{
				this.m_MoveIndex.Add(i);
				this.battleController.moveCharaList.Add(this.m_TargetList[i]);
			}
		}
		LWFSkill4020 lwf = UnityEngine.Object.Instantiate<GameObject>(this.m_Effect.gameObject).GetComponent<LWFSkill4020>();
		lwf.load();
		lwf.repositionMoveToLwf(0f, 0f);
		// Each event handles one position group; the group order is reversed for a non-player
		// actor to match the effect rotated by 180 degrees.
		lwf.eventMoveIcon01 = delegate()
		{
			this.hideAndMove((!this.actor.isPlayer) ? 0 : 3);
		};
		lwf.eventMoveIcon02 = delegate()
		{
			this.hideAndMove((!this.actor.isPlayer) ? 1 : 2);
		};
		lwf.eventMoveIcon03 = delegate()
		{
			this.hideAndMove((!this.actor.isPlayer) ? 2 : 1);
		};
		lwf.eventMoveIcon04 = delegate()
		{
			this.hideAndMove((!this.actor.isPlayer) ? 3 : 0);
		};
		if (!this.actor.isPlayer)
		{
			lwf.Rotate(180f);
		}
		lwf.play();
		while (lwf.isPlaying)
		{
			yield return null;
		}
		// Swaps each target with the occupant of its destination; an unmoved target's destination
		// is its own position, so its swap changes nothing. The occupant's new position is read
		// from the target's old battlePosId, so the target's id must be overwritten last.
		for (int j = 0; j < this.m_TargetList.Count; j++)
		{
			BattleChara change = this.battleController.getExistCardData(this.m_NewPosId[j]);
			this.m_TargetList[j].transform.localPosition = this.battleController.cardPos[this.m_NewPosId[j]];
			change.transform.localPosition = this.battleController.cardPos[this.m_TargetList[j].battlePosId];
			change.battlePosId = this.m_TargetList[j].battlePosId;
			this.m_TargetList[j].battlePosId = this.m_NewPosId[j];
		}
		UnityEngine.Object.Destroy(lwf.gameObject);
		if (this.m_ATList.Count > 0)
		{
			yield return base.StartCoroutine(this.playATUP());
		}
		// The target index is reassigned from the original attack target, whose position may have
		// changed.
		this.actor.deck.targetIndex = attackTarget.battlePosId;
		yield break;
	}

	/// <summary>
	/// Plans destinations in sorted order. Both lists receive the same values, and m_OstaclePosId
	/// serves as the set of claimed positions that getNewPosId checks.
	/// </summary>
	private void setNewPosId()
	{
		this.m_OstaclePosId.Clear();
		this.m_NewPosId.Clear();
		for (int i = 0; i < this.m_TargetList.Count; i++)
		{
			int newPosId = this.getNewPosId(this.m_TargetList[i]);
			this.m_NewPosId.Add(newPosId);
			this.m_OstaclePosId.Add(newPosId);
		}
	}

	/// <summary>
	/// A player actor moves targets LINE_CHARA_NUM positions lower and others LINE_CHARA_NUM
	/// higher. A target stays put if that step leaves 0..FIELD_SIZE-1 or lands on a claimed
	/// position, and an unmoved target still claims its own position.
	/// </summary>
	private int getNewPosId(BattleChara chara)
	{
		int newPosId;
		if (this.actor.isPlayer)
		{
			newPosId = chara.battlePosId - BattleDefine.LINE_CHARA_NUM;
			if (newPosId < 0)
			{
				return chara.battlePosId;
			}
		}
		else
		{
			newPosId = chara.battlePosId + BattleDefine.LINE_CHARA_NUM;
			if (newPosId >= BattleDefine.FIELD_SIZE)
			{
				return chara.battlePosId;
			}
		}
		if (this.m_OstaclePosId.Contains(newPosId))
		{
			return chara.battlePosId;
		}
		return newPosId;
	}

	/// <summary>
	/// Called once per effect event with a group index from 0 to 3.
	/// </summary>
	private void hideAndMove(int index)
	{
		for (int i = 0; i < this.m_HideIndex.Count; i++)
		{
			BattleChara chara = this.m_TargetList[this.m_HideIndex[i]];
			chara.transform.localPosition = this.battleController.cardPos[this.m_NewPosId[this.m_HideIndex[i]]];
			chara.gameObject.SetActive(true);
			if (chara.isPlayer == this.actor.isPlayer)
			{
				this.m_ATList.Add(chara);
			}
		}
		this.m_HideIndex.Clear();
		for (int j = 0; j < this.m_MoveIndex.Count; j++)
		{
			// Groups come from integer division of the current position by 3; for example,
			// position 7 falls in group 2.
			if (this.m_TargetList[this.m_MoveIndex[j]].battlePosId / 3 == index)
			{
				this.m_HideIndex.Add(this.m_MoveIndex[j]);
			}
		}
		for (int k = 0; k < this.m_HideIndex.Count; k++)
		{
			this.m_TargetList[this.m_HideIndex[k]].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// All boost effects play together, and the wait follows only the last one created; runImpl
	/// calls this only when m_ATList is non-empty, so that index is valid.
	/// </summary>
	private IEnumerator playATUP()
	{
		this.m_EffectList.Clear();
		for (int i = 0; i < this.m_ATList.Count; i++)
		{
			Vector3 iconPos = this.m_ATList[i].getIconPositon();
			LWFSkillSimple at = UnityEngine.Object.Instantiate<GameObject>(this.m_ATUPEffect.gameObject).GetComponent<LWFSkillSimple>();
			at.load();
			at.repositionMoveToLwf(iconPos.x, iconPos.y);
			BattleEffectSimple btl = this.battleController.battleNum.Up.getBattleNum(this.m_ATList[i].attack);
			btl.repositionMoveToLwf(iconPos.x, iconPos.y);
			at.setUpNum(btl);
			this.m_EffectList.Add(at);
		}
		for (int i = 0; i < this.m_EffectList.Count; i++)
		{
			this.m_EffectList[i].play();
		}
		while (this.m_EffectList[this.m_EffectList.Count - 1].isPlaying)
		{
			yield return null;
		}
		for (int i = 0; i < this.m_ATList.Count; i++)
		{
			// Each character's attackUp receives its own current attack as the amount, the same
			// value the number effect showed.
			this.m_ATList[i].attackUp(this.m_ATList[i].attack);
		}
		for (int i = 0; i < this.m_EffectList.Count; i++)
		{
			UnityEngine.Object.Destroy(this.m_EffectList[i].gameObject);
		}
		yield break;
	}
}
