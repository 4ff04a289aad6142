/*
 * Plays labeled animations of an LWF movie on this object. Each play, stop and end method first
 * loads the LWF if lwf is null, then jumps the root movie to a label.
 */
using UnityEngine;

public class EffectBase : calvonor.lwfEx.LWFObjectEx {
	protected virtual void Start(){
		loadLWF(null,null,null);
	}

	public virtual void initialize(){
		loadLWF(null,null,null);
	}

	public virtual void playEffect( string i_PlayLabel ){
		this.gameObject.SetActive(true);
		if( lwf == null )loadLWF(null,null,null);
		repositionMoveToLwf(0.0f,0.0f);
		rootMovie.GotoAndPlay( i_PlayLabel);
	}
	
	public virtual void playEffect( float x, float y, string i_PlayLabel ){
		this.gameObject.SetActive(true);
		if( lwf == null )loadLWF(null,null,null);

		// Unlike the single-argument overload, this one ignores the call while the movie is
		// playing, then moves it to x, y.
		if(isPlaying())return;
		repositionMoveToLwf(x,y);
		rootMovie.GotoAndPlay( i_PlayLabel);
	}
	
	public virtual void stopEffect(){
		if( lwf == null )loadLWF(null,null,null);
		rootMovie.GotoAndPlay("stop");
		// The "stop" label is started before the object is deactivated.
		this.gameObject.SetActive(false);
	}

	public void endEffect(){
		if( lwf == null )loadLWF(null,null,null);
		rootMovie.GotoAndPlay("end");
	}
	public bool isPlaying(){
		if(lwf==null)return false;
		return rootMovie.playing;
	}

	#region デバッグ用
	protected void printLWFEvent(){
		string test = this.gameObject.name;
		for(int i=0;i<lwf.data.strings.Length;i++){
			test+="\n\t"+lwf.data.strings[i];
		}
		Debug.Log(test);
	}
	#endregion
}
