/*
 * Opening cut-in main layer: initialize loads and centres the movie and writes each side's deck
 * name into its two text fields. The PlayVoice event plays the battle-start voice.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinStartMain : LWFObjectEx {

	void initialize() {
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);

		var battleData = SingletonMono<BattleData>.instance;
		var playerDeck = battleData.playerDeck;
		var enemyDeck = battleData.enemyDeck;
		lwf.SetText("FieldPlayerDeckName1", playerDeck.deckName);
		lwf.SetText("FieldPlayerDeckName2", playerDeck.deckName);
		lwf.SetText("FieldEnemyDeckName1", enemyDeck.deckName);
		lwf.SetText("FieldEnemyDeckName2", enemyDeck.deckName);
	}

	void lwfEvent_PlayVoice() {
		AudioPlayer.findComponent().playVoice("battle_start2", false);
	}
}
