/*
 * Level-cap unlock animation whose finish handler clears isPlayEnd.
 */
using UnityEngine;

public class HybridMaxLvUnlockEffect : EffectBase
{
    public bool isPlayEnd = false;

    private void lwfEvent_Finish()
    {
        this.isPlayEnd = false;
    }
}
