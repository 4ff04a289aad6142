/*
 * Shows the recovery house effect and plays it at the local x and y of the RecoveryHouse object,
 * and hides it to stop it.
 */
using UnityEngine;

public class HouseEffectPlayer : MonoBehaviour {
	public RecoveryHouseEffect m_HouseEffect;

	Transform target;

	void Awake () {
		// The target is found by name only once, when Awake runs.
		target = GameObject.Find("RecoveryHouse").transform;
	}

	public void playEffect () {
		gameObject.SetActive(true);
		m_HouseEffect.playEffect(target.localPosition.x, target.localPosition.y, "run");
	}

	public void stopEffect () {
		gameObject.SetActive(false);
	}
}
