/*
 * Plays the draw movie with no rarity frame. It loads from a resource path or, with DLC, an asset
 * bundle, and it loads on first play. Its event handler stops the movie and clears isPlayMovie.
 * playLoop then jumps to the "loop" label.
 */
using UnityEngine;


public class GachaEffectLoop : calvonor.lwfEx.LWFObjectEx {
	public bool isPlayMovie;
	public GachaEffectLoop() {}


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
		isPlayMovie = true;
		rootMovie.GotoAndPlay("start");
		AudioPlayer.findComponent().playSE("ji_gacha");
	}


	private void lwfEvent_GachaGet() {
		rootMovie.Stop();
		isPlayMovie = false;
	}


	public void stop() {
		AudioPlayer.findComponent().stopSoundWithFade("ji_gacha");
		rootMovie.GotoAndPlay("stop");
	}


	public void playLoop() {
		rootMovie.GotoAndPlay("loop");
	}
}
