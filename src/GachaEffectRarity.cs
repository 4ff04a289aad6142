/*
 * Plays a rarity movie with the "harvest" sound. play starts the "run" label at the chosen rarity
 * frame, and fadeOut starts "end". Its two event handlers call the optional fadeInEnd and
 * fadeOutEnd callbacks, and the finish handler also stops the movie, so callers learn when each
 * phase completes.
 */
using UnityEngine;


public class GachaEffectRarity : calvonor.lwfEx.LWFObjectEx {
	public int rarity;
	public System.Action fadeInEnd;
	public System.Action fadeOutEnd;
	public GachaEffectRarity() {}


	public virtual void load() {
		texturePath = "Gacha/GachaPlay";
		if(GlobalDefine.enableDLC) {
			isAssetBundle = true;
			texturePath = "GachaPlay";
		}
		loadLWF();
		moveToCenter();
	}


	public bool isPlaying { get { return rootMovie.playing; } }
	public void play() {
		if(lwf == null) {
			load();
		}
		GotoAndStopMovie("rarity", rarity);
		rootMovie.GotoAndPlay("run");
		AudioPlayer.findComponent().playSE("harvest");
	}


	public void fadeOut() {
		AudioPlayer.findComponent().stopSoundWithFade("harvest");
		rootMovie.GotoAndPlay("end");
	}


	private void lwfEvent_GachaGet() {
		if(fadeInEnd != null) {
			fadeInEnd();
		}
	}


	private void lwfEvent_Finish() {
		rootMovie.Stop();
		if(fadeOutEnd != null) {
			fadeOutEnd();
		}
	}


	public void stop() {
		AudioPlayer.findComponent().stopSoundWithFade("harvest");
		rootMovie.GotoAndPlay("stop");
	}
}
