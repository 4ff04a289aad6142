/*
 * Leader icon for the opening cut-in. initialize takes the player or enemy deck from BattleData
 * according to m_IsPlayer. It uses that deck's leader card icon bundle as the texture, then loads
 * the movie and centres it.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinStartIcon : LWFObjectEx {
	public bool m_IsPlayer;

	void initialize() {
		texturePath = getTexturePath(m_IsPlayer ? SingletonMono<BattleData>.instance.playerDeck : SingletonMono<BattleData>.instance.enemyDeck);
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);
	}

	private string getTexturePath(BattleFixedDeck deck) {
		return AssetBundleManager.createBundleName(deck.leaderCard.cardEntity.cardId, AssetBundleManager.ImageType.Icon);
	}
}
