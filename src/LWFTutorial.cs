/*
 * Plays a tutorial LWF animation whose asset path is built from a folder name and a file suffix,
 * and drives it by jumping the root movie to the "start", "stop" or "end" labels. The private
 * lwfEvent_ handlers each forward to one public Action field, so callers subscribe by assigning
 * those fields before the matching event fires.
 */
using UnityEngine;
using System;
using calvonor.lwfEx;

public class LWFTutorial : LWFObjectEx
{
	public Action finishCallBack;
	public Action waitCallBack;
	public Action attentionCallBack01;
	public Action attentionCallBack02;
	public Action attentionCallBack03;
	public Action attentionCallBack04;
	public Action attentionOffCallBack01;
	public Action attentionOffCallBack02;
	public Action attentionOffCallBack04;
	
	CommonSEPlayer se;
	
	public void startMovie(){
		rootMovie.GotoAndPlay("start");
	}
	
	public void stopMovie(){
		rootMovie.GotoAndPlay("stop");
	}
	
	public void endMovie(){
		rootMovie.GotoAndPlay("end");
	}
	
	/// <summary>
	/// Equivalent to setLWF(name, "01"); for example, name "03" gives
	/// "Tutorial/Tutorial03/Tutorial01". Both paths are set before loadLWF and moveToCenter run.
	/// </summary>
	public void setLWF(string name){
		lwfName = "Tutorial/Tutorial" + name +"/Tutorial01";
		m_TexturePath = "Tutorial/";
		loadLWF();
		moveToCenter();
	}

	public void setLWF(string name,string fileName){
		lwfName = "Tutorial/Tutorial" + name +"/Tutorial" + fileName;
		m_TexturePath = "Tutorial/";
		loadLWF();
		moveToCenter();
	}
	
	void lwfEvent_PlaySE(){
		// The sound player is looked up on first use and reused afterwards.
		if(se == null){
			se = CommonSEPlayer.findComponent();
		}
		se.playTap();
	}
	
	void lwfEvent_Finish(){
		// An unassigned callback makes the event a no-op, and the handlers below follow the same
		// rule.
		if(finishCallBack == null){
			return;
		}
		finishCallBack();
	}
	
	void lwfEvent_WaitForTouch(){
		if(waitCallBack == null){
			return;
		}
		waitCallBack();
	}
	
	void lwfEvent_Attention01(){
		if(attentionCallBack01 == null){
			return;
		}
		attentionCallBack01();
	}
	
	void lwfEvent_Attention02(){
		if(attentionCallBack02 == null){
			return;
		}
		attentionCallBack02();
	}
	
	void lwfEvent_Attention03(){
		if(attentionCallBack03 == null){
			return;
		}
		attentionCallBack03();
	}
	
	void lwfEvent_Attention04(){
		if(attentionCallBack04 == null){
			return;
		}
		attentionCallBack04();
	}
	
	void lwfEvent_AttentionOff01(){
		if(attentionOffCallBack01 == null){
			return;
		}
		attentionOffCallBack01();
	}
	
	void lwfEvent_AttentionOff02(){
		if(attentionOffCallBack02 == null){
			return;
		}
		attentionOffCallBack02();
	}
	
	void lwfEvent_AttentionOff04(){
		if(attentionOffCallBack04 == null){
			return;
		}
		attentionOffCallBack04();
	}
}
