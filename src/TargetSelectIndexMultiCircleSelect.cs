/*
 * Selects characters from the 3x3 block of cells around a pivot, keeping the cells that a
 * nine-entry pattern marks true. The pivot is the attack target, the actor, or an index passed in
 * by the caller. Patterns are authored for a top facing (m_SwitchTop) and a top-right facing
 * (m_SwitchTopRight). convertList rotates or mirrors them to the current facing, taken from the
 * actor's side or from the actor-to-target direction. createList fills the target list and the
 * index list in parallel, and getTargetList rebuilds from the indices when the target list is
 * empty.
 */
using System.Collections.Generic;
using System.Collections;

public class TargetSelectIndexMultiCircleSelect : TargetSelectBase {

	public bool m_IsAttackTargetPivot;
	public bool m_IsLookAtAttackTarget;
	public bool m_IsAlive;
	public bool m_IsOnlyActorSide;
	public bool m_IsOnlyEnemySide;
	public bool m_IsFixTopDir;

	/// <summary>
	/// Pattern entry k maps to x offset k % 3 and y offset k / 3 from the pivot, so entries 0 to 2
	/// are the row at y-1, read left to right.
	/// </summary>
	public bool[] m_SwitchTop = new bool[9];
	public bool[] m_SwitchTopRight = new bool[9];

	/// <summary>
	/// Pivot cell, set by either select overload before createList reads it.
	/// </summary>
	BattleCharaIndex m_TargetIndex;
	List<BattleChara> m_TargetList;
	List<BattleCharaIndex> m_IndexList;

	enum eDir {
		NONE = 0,
		RIGHT,	//x+
		LEFT,	//x-
		TOP,	//y-
		TOP_RIGHT,	//x+, y-
		TOP_LEFT,	//x-, y-
		BOTTOM,	//y+
		BOTTOM_RIGHT,//x+, y+
		BOTTOM_LEFT,	//x-, y+
	}
	protected override void Start() {
		base.Start();
		m_TargetList = new List<BattleChara>();
		m_IndexList = new List<BattleCharaIndex>();
	}

	public override List<BattleChara> getTargetList() {
		if(this.m_TargetList.Count == 0) {
			this.addTargetList();
		}
		return this.m_TargetList;
	}

	public List<BattleCharaIndex> getIndexList() {
		return m_IndexList;
	}

	public override IEnumerator select() {
		int targetId = m_IsAttackTargetPivot
						? this.skill.actor.deck.targetIndex : this.skill.actor.battlePosId;

		m_TargetIndex = new BattleCharaIndex(targetId);
		this.createList();
		yield break;
	}

	/// <summary>
	/// This overload lets the caller supply the pivot directly; the side filters are still relative
	/// to the skill actor.
	/// </summary>
	public IEnumerator select(BattleCharaIndex index) {
		m_TargetIndex = index;
		this.createList();
		yield break;
	}

	void createList() {
		this.m_TargetList.Clear();
		this.m_IndexList.Clear();

		List<bool[]> l_CheckList = this.getCheckList();

		for(int i = 0; i < 3; i++) {
			for(int j = 0; j < 3; j++) {
				// For i and j from 0 to 2, the cell is the pivot shifted by (i-1, j-1).
				BattleCharaIndex tIndex = new BattleCharaIndex(m_TargetIndex.x - 1 + i, m_TargetIndex.y - 1 + j);
				int id = tIndex.toBattlePosId();
				// A negative id marks a cell that is off the field.
				if (0 > id)
				{
					continue;
				}
				BattleChara l_Target = this.battleController.getExistCardData(id);

				if(this.m_IsAlive && !l_Target.isAlive)
				{
					continue;
				}
				if(this.m_IsOnlyActorSide && l_Target.isPlayer != this.skill.actor.isPlayer)
				{
					continue;
				}
				if(this.m_IsOnlyEnemySide && l_Target.isPlayer == this.skill.actor.isPlayer)
				{
					continue;
				}
				// The pattern is checked only after the alive and side filters, so the two lists
				// always stay aligned entry for entry.
				if(l_CheckList[i][j]) {
					this.m_TargetList.Add(l_Target);
					this.m_IndexList.Add(tIndex);
				}
			}
		}
	}

	/// <summary>
	/// Transposes the flat pattern so that l_CheckList[i][j] equals list[i + 3*j]; for example,
	/// l_CheckList[1][2] is list[7], the centre of the bottom row.
	/// </summary>
	List<bool[]> getCheckList() {
		List<bool[]> l_CheckList = new List<bool[]>();
		bool[] list = this.convertList();
		for(int i = 0; i < 3; i++) {
			bool[] bArray = new bool[3];
			bArray[0] = list[i];
			bArray[1] = list[i + 3];
			bArray[2] = list[i + 6];
            l_CheckList.Add(bArray);

		}

		return l_CheckList;
	}

	//向きに合わせて入れ替え

	//対象者に向く
	bool[] convertList() {
		// Without look-at, a player actor uses the top pattern and any other actor uses it turned
		// 180 degrees.
		if(!this.m_IsLookAtAttackTarget) {
			//自分の向きに依存して参照する
			if(this.skill.actor.isPlayer) {
				return this.m_SwitchTop;
			} else {
				return this.getBottom();
			}
		}
		if(this.m_IsFixTopDir) {
			return this.m_SwitchTop;
		}
		// Facing NONE, when the actor and the target share a cell, falls to the default top
		// pattern.
		eDir dir = checkDir();
		switch(dir) {
			case eDir.RIGHT:
				return getRight();
			case eDir.LEFT:
				return getLeft();
			case eDir.TOP:
				return m_SwitchTop;
			case eDir.BOTTOM:
				return getBottom();
			case eDir.TOP_RIGHT:
				return m_SwitchTopRight;
			case eDir.TOP_LEFT:
				return getTopLeft();
			case eDir.BOTTOM_RIGHT:
				return getBottomRight();
			case eDir.BOTTOM_LEFT:
				return getBottomLeft();
			default:
				return m_SwitchTop;

		}
	}

	/// <summary>
	/// Reversing the nine entries turns the grid 180 degrees, so entry 0 (top-left) lands at 8
	/// (bottom-right).
	/// </summary>
	bool[] getBottom() {
		bool[] bArray = new bool[m_SwitchTop.Length];
		for(int i = 0; i < m_SwitchTop.Length; i++) {
			bArray[i] = m_SwitchTop[m_SwitchTop.Length - 1 - i];
		}
		return bArray;
	}

	/// <summary>
	/// Writes source entries 0 to 8 to slots 2,5,8,1,4,7,0,3,6, so the top row becomes the right
	/// column: a 90-degree clockwise turn.
	/// </summary>
	bool[] getRight() {
		bool[] bArray = new bool[m_SwitchTop.Length];
		int count = 2;
		int index = count;
		for(int i = 0; i < m_SwitchTop.Length; i++) {
			bArray[index] = m_SwitchTop[i];
			index += 3;
			if(index > 8) {
				index = (--count);
			}
		}
		return bArray;
	}

	/// <summary>
	/// Writes source entries to slots 6,3,0,7,4,1,8,5,2, so the top row becomes the left column
	/// read upward: a 90-degree counter-clockwise turn.
	/// </summary>
	bool[] getLeft() {
		bool[] bArray = new bool[m_SwitchTop.Length];
		int count = 3 * 2;
		int index = count;
		for(int i = 0; i < m_SwitchTop.Length; i++) {
			bArray[index] = m_SwitchTop[i];
			index -= 3;
			if(index < 0) {
				index = (++count);
			}
		}
		return bArray;
	}

	//斜め方向の向き
	bool[] getTopLeft() {
		bool[] bArray = new bool[m_SwitchTopRight.Length];
		int count = 3 * 2;
		int index = count;
		for(int i = 0; i < m_SwitchTopRight.Length; i++) {
			bArray[index] = m_SwitchTopRight[i];
			index -= 3;
			if(index < 0) {
				index = (++count);
			}
		}
		return bArray;
	}

	/// <summary>
	/// Applies the getRight mapping to the top-right pattern; turning it clockwise gives
	/// bottom-right.
	/// </summary>
	bool[] getBottomRight() {
		bool[] bArray = new bool[m_SwitchTopRight.Length];
		int count = 2;
		int index = count;
		for(int i = 0; i < m_SwitchTopRight.Length; i++) {
			bArray[index] = m_SwitchTopRight[i];
			index += 3;
			if(index > 8) {
				index = (--count);
			}
		}
		return bArray;
	}

	/// <summary>
	/// A 180-degree turn of the top-right pattern gives bottom-left.
	/// </summary>
	bool[] getBottomLeft() {
		bool[] bArray = new bool[m_SwitchTopRight.Length];
		for(int i = 0; i < m_SwitchTopRight.Length; i++) {
			bArray[i] = m_SwitchTopRight[m_SwitchTopRight.Length - 1 - i];
		}
		return bArray;
	}

	//対象と対象者の位置関係を見て隊形を入れ替え
	eDir checkDir() {
		int actorIndex = this.skill.actor.battlePosId;
		int targetIndex = this.skill.actor.deck.targetIndex;

		int a, b;
		int x1 = actorIndex / 3;
		int x2 = targetIndex / 3;

		a = x1 > x2 ? 3 : (x1 < x2 ? 6 : 0);

		int y1 = actorIndex % 3;
		int y2 = targetIndex % 3;
		b = y1 < y2 ? 1 : (y1 > y2 ? 2 : 0);

		return (eDir)(a + b);
	}

	/// <summary>
	/// Rebuilds the characters from the stored indices, skipping ids that are off the field.
	/// </summary>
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
