/*
 * Runs hideIconCallback at most once per instance, either on the HideIcon event or at Finish after
 * the base sound release. A null callback returns without setting the flag, so a callback assigned
 * later can still run.
 */
using UnityEngine;

/// <summary>
/// LWF skill hide. 
/// CallBack機能付きのやつ
/// 消えるタイミングで何かするなら、こっち
/// </summary>

public class LWFSkillHideCallBack : LWFSkillSimple {

	public	System.Action	hideIconCallback = null;
	
	private bool			isHideIconFinished = false;
	
	private void lwfEvent_HideIcon(){
		runHideIconCallback();
	}
	
	protected override void lwfEvent_Finish(){
		base.lwfEvent_Finish ();
		
		runHideIconCallback();
	}
	
	private void runHideIconCallback(){
		if( hideIconCallback == null )	return;
		
		if( isHideIconFinished )	return;
		
		hideIconCallback();
		isHideIconFinished = true;
	}
}
