/*
 * Plays the level 5 growth effect on its loop label at a position's x and y, and stops it.
 */
using UnityEngine;

public class GrowthEffectPlayer : MonoBehaviour {

	public FarmGrowthLv5Effect m_FarmGrowthLv5Effect;

	public void playGrowthLv5Effect(Vector3 pos)
	{
		m_FarmGrowthLv5Effect.playEffect(pos.x, pos.y, "loop");
	}

	public void stopGrowthLv5Effect()
	{
		m_FarmGrowthLv5Effect.stopEffect();
	}
}
