/*
 * Builds number displays from one of four templates chosen by digit count.
 */
using UnityEngine;

public class BattleNum : MonoBehaviour {
	public BattleEffectSimple m_BattleNum01;
	public BattleEffectSimple m_BattleNum02;
	public BattleEffectSimple m_BattleNum03;
	public BattleEffectSimple m_BattleNum04;

	/// <summary>
	/// The template matches the decimal length, and values with four or more digits use
	/// m_BattleNum04. Digits are taken from the least significant one up: slot NumK shows frame
	/// digit+2. For example, 305 uses the three-digit template with Num01 at frame 7, Num02 at
	/// frame 2 and Num03 at frame 5.
	/// </summary>
	public BattleEffectSimple getBattleNum(int value) {
		var len = value.ToString().Length;
		var battleEffect = len == 1 ? cloneAndLoad(m_BattleNum01) :
							len == 2 ? cloneAndLoad(m_BattleNum02) :
							len == 3 ? cloneAndLoad(m_BattleNum03) :
							cloneAndLoad(m_BattleNum04);

		var v = value;
		for (int i = 0; i < len; i++) {
			var n = v % 10;
			v /= 10;
			battleEffect.GotoAndStopMovie("Num0" + (i + 1), n + 2, false);
		}
		return battleEffect;
	}

	/// <summary>
	/// Each call makes a new active clone and loads it, so every number shown is a separate object
	/// the caller must destroy.
	/// </summary>
	private BattleEffectSimple cloneAndLoad(BattleEffectSimple effect) {
		var effectClone = (Instantiate(effect.gameObject) as GameObject).GetComponent<BattleEffectSimple>();
		effectClone.gameObject.SetActive(true);
		effectClone.load();
		return effectClone;
	}
}
