/*
 * Base for simple battle effects. load finds the camera, loads the movie and turns off
 * interaction. play, stop and end jump to the matching labels, and isPlaying reports whether the
 * root movie is running.
 */
using UnityEngine;
using calvonor.lwfEx;

public class BattleEffectSimple : LWFObjectEx {
	public int m_LWFCameraIndex;

	public virtual void load() {
		setupCamera();
		loadLWF();
		setInteractive(false);
	}

	public bool isPlaying {
		get { return rootMovie.playing; }
	}

	public void play() {
		rootMovie.GotoAndPlay("start");
	}

	public void stop() {
		rootMovie.GotoAndPlay("stop");
	}

	public void end() {
		rootMovie.GotoAndPlay("end");
	}
	
	/// <summary>
	/// Keeps an assigned camera; otherwise it finds the object named "LWFCamera" plus the index.
	/// </summary>
	protected void setupCamera() {
		if (lwfCamera != null) return;
		lwfCamera = GameObject.Find("LWFCamera" + m_LWFCameraIndex).camera;
	}
}
