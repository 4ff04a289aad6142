/*
 * Builds the list of cards hit by an attack from the actor's slot toward the slot in
 * actor.deck.targetIndex, with the target card always first. A target that is not on an edge
 * column can add the slot one offset further, and any distance other than 1, 2 or 4 adds every
 * slot along that offset until the field ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Target select attack dir.
/// </summary>
public class TargetSelectAttackDir : TargetSelectBase {

	private List<BattleChara>	m_TargetList;

	public override IEnumerator select(){
		m_TargetList = getDirCardList();
		
		yield break;
	}

	public override List<BattleChara> getTargetList(){
		return m_TargetList;
	}
	
	private List<BattleChara> getDirCardList(){
		List<BattleChara> dirCardList = new List<BattleChara>();
		
		// デフォルトはターゲットの位置のみセットする
		dirCardList.Add ( battleController.getExistCardData ( targetPosId ) );

		// オフセットの計算(自分のいる場所から攻撃対象が何個離れているのか)
		int offset = targetPosId - myPosId;
		int offsetAbs = Mathf.Abs ( myPosId - targetPosId );
		
		// 縦移動
		if( offsetAbs == 4 || offsetAbs == 2 ) {
			// 左に移動した場合、現状縦移動による攻撃は左右に攻撃が分散するように作っているため、
			// 必ずターゲットが左端になる。しかし、横に並んでいる所に攻撃を仕掛けるとき、攻撃側は0番にいる事がある。
			// それを判定するためには、以下の判定が必要になる。
			
			// 攻撃対象が左端 || 攻撃対象が右端
			// 要は3で割った余りが0であれば左端、2で右端
			if( targetPosId % 3 == 0 || targetPosId % 3 == 2 )
				return dirCardList;
			
			// Example: myPosId 0 and targetPosId 4 give an offset of 4; since 4 % 3 is 1, slot 8
			// is also added if it lies on the field.
			if( checkIndexOutRange( offset ) )	return dirCardList;
			
			dirCardList.Add ( battleController.getExistCardData ( targetPosId + offset ) );
		}
		// 横移動(左右にしか攻撃できないはずだが・・・一応)
		else if( offsetAbs == 1 ) {
			// セキュリティ
			if( targetPosId % 3 == 0 || targetPosId % 3 == 2 )
				return dirCardList;

			if( checkIndexOutRange( offset ) )	return dirCardList;

			dirCardList.Add ( battleController.getExistCardData ( targetPosId + offset ) );
		}
		// 斜め移動
		else {
			// 攻撃対象にいる側から見た場合の攻撃者を起点としたカードの取得処理と同じ
			for (	int step = offset;
					checkIndexOutRange ( offset ) == false;
					offset += step) {
				
				// step keeps the first offset, so slots target + step, target + 2·step and so on
				// are added; for example, myPosId 1 and targetPosId 4 add slots 7, 10 and onward
				// while they stay below FIELD_SIZE.
				dirCardList.Add ( battleController.getExistCardData ( targetPosId + offset ) );
			}
		}

		return dirCardList;
	}
	
	private bool checkIndexOutRange( int i_Offset ){
		// 目標の位置から計算して、範囲オーバーになるかどうか
		if( targetPosId + i_Offset < 0 || targetPosId + i_Offset >= BattleDefine.FIELD_SIZE ){
			// Tests the resulting slot (target + offset), not the offset itself, against 0 and
			// FIELD_SIZE.
			return true;
		}

		return false;
	}

	private int myPosId {
		get{ return skill.actor.battlePosId; }
	}

	private int	targetPosId {
		get{ return skill.actor.deck.targetIndex; }
	}
}
