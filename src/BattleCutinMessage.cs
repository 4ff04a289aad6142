/*
 * Message cut-in that loads, centres and hides itself on Start. play shows the fade, activates the
 * object and starts the movie. wait holds the message until Fire1 is released, then plays "end"
 * and hides the fade. The Finish event deactivates the object again.
 */
using UnityEngine;
using System.Collections;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinMessage : LWFObjectEx {
	void Start() {
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);
		gameObject.SetActive(false);
	}

	public void play() {
		SingletonMono<Fade>.instance.show(0f, true);
		gameObject.SetActive(true);
		rootMovie.GotoAndPlay("start");
		StartCoroutine(wait());
	}
	
	private IEnumerator wait() {
		while (true) {
			// GetButtonUp is true only on the frame the button is released, so holding the button
			// down does not end the wait.
			if(Input.GetButtonUp("Fire1")) break;
			yield return 0;
		}
		rootMovie.GotoAndPlay("end");
		SingletonMono<Fade>.instance.hide();
	}

	void lwfEvent_Finish() {
		gameObject.SetActive(false);
	}
}
