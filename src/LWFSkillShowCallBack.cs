/*
 * Runs showIconCallback at most once, using the same pattern as the hide variant. The ShowIcon
 * event fires it, and Finish fires it only if the event never did, so the callback still runs when
 * a movie has no ShowIcon event.
 */
using UnityEngine;

/// <summary>
/// LWF skill show.
/// CallBack機能付きのやつ
/// 表示のタイミングで何かするなら、こっち
/// </summary>
public class LWFSkillShowCallBack : LWFSkillSimple {

	public	System.Action	showIconCallback = null;
	
	private bool			isShowIconFinished = false;
	
	private void lwfEvent_ShowIcon(){
		runShowCallback();
	}
	
	protected override void lwfEvent_Finish(){
		base.lwfEvent_Finish ();
		
		runShowCallback();
	}
	
	private void runShowCallback(){
		if( showIconCallback == null )	return;
		
		if( isShowIconFinished )	return;
		
		showIconCallback();
		isShowIconFinished = true;
	}
}
