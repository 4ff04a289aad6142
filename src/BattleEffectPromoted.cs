/*
 * Promotion effect: setChara moves it to the character's icon and turns off interaction. The
 * ShowIcon event calls promoted on that character.
 */
using UnityEngine;

public class BattleEffectPromoted : BattleEffectSimple {

	private BattleChara m_TargetChara;

	public void setChara(BattleChara chara) {
		m_TargetChara = chara;
		var pos = chara.getIconPositon();
		repositionMoveToLwf(pos.x, pos.y);
		setInteractive(false);
	}

	void lwfEvent_ShowIcon() {
		if (m_TargetChara != null) {
			m_TargetChara.promoted();
		}
	}
}
