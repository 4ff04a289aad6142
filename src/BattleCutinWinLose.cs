/*
 * Result cut-in. Each public method sets the movie and texture paths for a win, loss or draw, then
 * loads, centres and starts the movie. It then plays a sound at the saved sound-effect volume; a
 * draw reuses m_LoseSE.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinWinLose : LWFObjectEx {
	public AudioSource m_WinSE;
	public AudioSource m_LoseSE;


	public void playWin() {
		lwfName = "Battle/CutinBattleWin/CutinBattleWin";
		texturePath = "Battle/CutinBattleWin";
		play();

		m_WinSE.volume = SingletonMono<SaveManager>.instance.soundSettingsData.seVolume;
		m_WinSE.Play();
	}

	public void playLose() {
		lwfName = "Battle/CutinBattleLose/CutinBattleLose";
		texturePath = "Battle/CutinBattleLose";
		play();

		m_LoseSE.volume = SingletonMono<SaveManager>.instance.soundSettingsData.seVolume;
		m_LoseSE.Play();
	}

	public void playDraw() {
		lwfName = "Battle/CutinBattleDraw/CutinBattleDraw";
		texturePath = "Battle/CutinBattleDraw";
		play();

		m_LoseSE.volume = SingletonMono<SaveManager>.instance.soundSettingsData.seVolume;
		m_LoseSE.Play();
	}

	/// <summary>
	/// Callers assign lwfName and texturePath first; this then loads the movie, centres it at half
	/// the GUI screen size and starts it from "start".
	/// </summary>
	private void play() {
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);
		rootMovie.GotoAndPlay("start");
	}
}
