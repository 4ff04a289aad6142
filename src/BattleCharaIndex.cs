/*
 * Maps a battle position id to a column and row on a grid three cells wide and back again, and
 * adds or subtracts pairs like vectors.
 */
using UnityEngine;

public class BattleCharaIndex {

	public int x;
	public int y;

	public BattleCharaIndex(int i_X,int i_Y) {
		x = i_X;
		y = i_Y;
	}

	public BattleCharaIndex(int battlePosId) {
		// For example, id 7 gives column 1, row 2.
		x = battlePosId % 3;
		y = battlePosId / 3;
	}

	public BattleCharaIndex(BattleChara chara) {
		x = chara.battlePosId % 3;
		y = chara.battlePosId / 3;
	}

	public BattleCharaIndex copy() {
		return  new BattleCharaIndex( x, y );
	}

	public int toBattlePosId() {
		// Any pair off the grid, such as a sum from the + operator, maps to -1; only columns 0 to
		// 2 and rows 0 to 3 are valid.
		if ( x < 0 || 3 <= x ) {
			return -1;
		}
		if ( y < 0 || 4 <= y ) {
			return -1;
		}
		return x + y * 3;
	}

	public string toString() {
		return "( " + x + ", " + y + " )";
	}

	public static BattleCharaIndex operator +( BattleCharaIndex i, BattleCharaIndex j ) {
		return new BattleCharaIndex( i.x + j.x, i.y + j.y );
	}

	public static BattleCharaIndex operator -( BattleCharaIndex i, BattleCharaIndex j ) {
		return new BattleCharaIndex( i.x - j.x, i.y - j.y );
	}

}
