/*
 * Entry effect that activates the assigned target object when the movie's ShowIcon event fires;
 * with no target set the event does nothing.
 */
using UnityEngine;

public class BattleEffectCharaEnter : BattleEffectSimple {
	
	private GameObject m_TargetObject;

	public GameObject targetObject {
		set { m_TargetObject = value; }
	}

	void lwfEvent_ShowIcon() {
		if (m_TargetObject == null) return;
		m_TargetObject.SetActive(true);
	}
}
