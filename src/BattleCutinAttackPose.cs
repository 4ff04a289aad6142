/*
 * Pose layer for one card: load points the texture at that card's pose asset bundle, loads the
 * movie and centres it at half the GUI screen size.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinAttackPose : LWFObjectEx {
	private bool m_IsInitialized;
	public bool isInitialized {
		get { return m_IsInitialized; }
	}

	public void load(int cardId) {
		isAssetBundle = true;
		texturePath = AssetBundleManager.createBundleName(cardId, AssetBundleManager.ImageType.Pose);
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);
	}

	public void play() {
		rootMovie.GotoAndPlay("start");
	}
}
