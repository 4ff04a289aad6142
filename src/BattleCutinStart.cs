/*
 * Starts every listed opening effect together and waits frame by frame until none is playing. It
 * then starts the background music with a 0.5 second fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using calvonor.lwfEx;

public class BattleCutinStart : MonoBehaviour {
	public List<LWFObjectEx> m_EffectList;

	public IEnumerator run() {
		for(int i = 0; i < m_EffectList.Count; i++) m_EffectList[i].rootMovie.GotoAndPlay("start");
		// With an empty list the first check already finds nothing playing, so the music starts at
		// once.
		while(true) {
			var isFinish = true;
			for(int i = 0; i < m_EffectList.Count; i++) {
				if(m_EffectList[i].rootMovie.playing) {
					isFinish = false;
					break;
				}
			}
			if(isFinish) break;
			yield return 0;
		}
		AudioPlayer.findComponent().playBGMWithFade(true, 0.5f);
	}
}
