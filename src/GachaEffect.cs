/*
 * Wraps the LWF movie of a single draw. load reads from a resource path or, with DLC on, from an
 * asset bundle. play loads on first use, stops the "rarity" movie at the chosen frame, and starts
 * "start" with a sound. An event handler clears isPlayMovie at the reveal.
 */
using UnityEngine;


public class GachaEffect : calvonor.lwfEx.LWFObjectEx {
	public bool isPlayMovie;
	public int rarity;
	public GachaEffect() {}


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
		isPlayMovie = true;
		rootMovie.GotoAndPlay("start");
		AudioPlayer.findComponent().playSE("ji_gacha");
	}


	private void lwfEvent_GachaGet() {
		isPlayMovie = false;
	}


	public void stop() {
		AudioPlayer.findComponent().stopSoundWithFade("ji_gacha");
		rootMovie.GotoAndPlay("stop");
	}
}
