/*
 * Turn-order cut-in. initialize must run before run, because it loads the movie and fetches the
 * AudioPlayer. run starts the movie and waits for the Finish event. The Branch event picks the
 * "first" or "second" label and its voice from the flag passed to run.
 */
using UnityEngine;
using System.Collections;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinMove : LWFObjectEx {
	private bool m_IsFinish;
	private bool m_IsFirst;
	private AudioPlayer m_AudioPlayer;

	public void initialize() {
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);

		m_AudioPlayer = AudioPlayer.findComponent();
	}

	public IEnumerator run(bool isFirst) {
		m_IsFirst = isFirst;
		m_IsFinish = false;
		m_AudioPlayer.playSE("se_battle_order", false);
		rootMovie.GotoAndPlay("start");
		while (true) {
			if (m_IsFinish) break;
			yield return 0;
		}
	}

	void lwfEvent_Branch() {
		if (m_IsFirst) {
			rootMovie.GotoAndPlay("first");
			m_AudioPlayer.playVoice("senkou2", false);
		} else {
			rootMovie.GotoAndPlay("second");
			m_AudioPlayer.playVoice("koukou1", false);
		}
	}

	void lwfEvent_Finish() {
		m_IsFinish = true;
	}
}
