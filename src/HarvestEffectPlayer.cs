/*
 * Drives one background harvest effect through its run, skip and loop labels, and reports whether
 * playback is still before the loop.
 */
using UnityEngine;

public class HarvestEffectPlayer : MonoBehaviour
{

	public HarvestEffectBase m_BackGroundEffect;

	public void playBackGroundEffect(int i_RarityId)
	{
		// The rarity is set with id + 1 here, and playEffect then sets it again the same way.
		m_BackGroundEffect.GotoAndStopMovie("rarity", (i_RarityId + 1), false);
		m_BackGroundEffect.playEffect("run", i_RarityId);
	}

	public void stopBackGroundEffect()
	{
		m_BackGroundEffect.endEffect();
	}

	/// <summary>
	/// “ï‚í‚è‚Ü‚ÅƒXƒLƒbƒv
	/// </summary>
	public void skipEffect()
	{
		m_BackGroundEffect.playEffect("skip");
	}

	/// <summary>
	/// “ï‚í‚èƒ‹[ƒv
	/// </summary>
	public void loopEffect()
	{
		m_BackGroundEffect.playEffect("loop");
	}

	/*============================================================
	*	ƒOƒbƒY
	*///==========================================================
	public bool isOpenFlower()
	{
		// True while the root movie's current frame is before the loop label's frame. For example,
		// with the loop at frame 120, frame 80 gives true and frame 120 gives false.
		return m_BackGroundEffect.currentFrame < m_BackGroundEffect.lwf.rootMovie.SearchFrame("loop");
	}
}
