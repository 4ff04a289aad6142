/*
 * Relays four movie events to four public Action slots. Each lwfEvent_MoveIcon handler fires only
 * its matching eventMoveIcon field and does nothing while that field is null, so the owning skill
 * must assign its closures before the movie reaches those events.
 */
using UnityEngine;

/// <summary>
/// lwf skill 4020
/// フレイムの専用：やわらかくなるという演出
/// たぶんこれ以外で使わない
/// </summary>

public class LWFSkill4020 : LWFSkillSimple {

	// 効果処理を行うイベント
	// 中身はフレイムが柔らかくなる演出
	public System.Action eventMoveIcon01 = null;

	// 以下同様, 4種あるぞい
	public System.Action eventMoveIcon02 = null;
	public System.Action eventMoveIcon03 = null;
	public System.Action eventMoveIcon04 = null;

	private void lwfEvent_MoveIcon01(){
		if( eventMoveIcon01 != null ) {
			eventMoveIcon01();
		}
	}

	private void lwfEvent_MoveIcon02(){
		if( eventMoveIcon02 != null ) {
			eventMoveIcon02();
		}
	}

	private void lwfEvent_MoveIcon03(){
		if( eventMoveIcon03 != null ) {
			eventMoveIcon03();
		}
	}

	private void lwfEvent_MoveIcon04(){
		if( eventMoveIcon04 != null ) {
			eventMoveIcon04();
		}
	}
}
