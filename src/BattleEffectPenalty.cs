/*
 * Penalty movie that loads and centres itself on the first play, while lwf is still null. Its
 * PlayBattleNumA event calls playNumCallBack if one is set; BattlePenalty uses this to start its
 * damage numbers.
 */
using UnityEngine;
using System;
using calvonor.lwfEx;

public class BattleEffectPenalty : LWFObjectEx {
	public int m_LWFCameraIndex;

	public Action playNumCallBack;

	public bool isPlaying {
		get { return rootMovie.playing; }
	}

	public void play() {
		if (lwf == null) load();
		rootMovie.GotoAndPlay("start");
	}

	private void load() {
		loadLWF();
		moveToCenter();
	}

	void lwfEvent_PlayBattleNumA() {
		if (playNumCallBack != null) playNumCallBack();
	}
}
