/*
 * Activates the area object NewAreaEffectPlayer assigns, directly or through lwfEvent_ShowIcon;
 * with none set it only logs an error.
 */
using UnityEngine;

public class NewAreaAuraEffect : EffectBase
{
	public GameObject targetAreaObj;

	private void lwfEvent_Finish()
	{
	}

	private void lwfEvent_ShowIcon()
	{
		showIcon();
	}

	public void showIcon()
	{
		if( targetAreaObj == null ){
			Debug.LogError("taget AreaIcon Nothing");
			return;
		}
		targetAreaObj.SetActive(true);
	}
}
