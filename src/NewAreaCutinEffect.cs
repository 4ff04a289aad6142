/*
 * Cut-in effect played by NewAreaEffectPlayer; its lwfEvent_Finish handler is empty.
 */
using UnityEngine;

public class NewAreaCutinEffect : EffectBase
{
	private void lwfEvent_Finish()
	{
	}
}
