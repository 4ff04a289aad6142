/*
 * Swaps the board places of two characters: the selector's target and the active character one
 * line away on the field. If there is no such partner, only the ineffective path runs. Otherwise
 * an effect plays over each icon. The first effect's hide-icon callback starts playMove, which
 * slides the two characters past each other, swaps their battle position ids and queues both on
 * the controller's move list. runImpl waits for both effects to stop before destroying them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3017 : SkillBase {
	/// <summary>
	/// Per-frame decay base for the slide; the closer to zero, the faster both characters reach
	/// their end points.
	/// </summary>
	public float m_LerpRate;
	private LWFSkillSimple m_Effect;
	private BattleChara m_FirstChara;
	private BattleChara m_SecondChara;

	protected override void Start() {
		base.Start();
		this.selector.skill = this;
		m_Effect = this.loadEffectIndex(this.effectIndex);
	}

	protected override IEnumerator runImpl() {
		m_FirstChara = this.selector.getTarget();
		// This must run after m_FirstChara is set, because the partner index is derived from its
		// battlePosId.
		this.selectSecondChara();
		if(m_SecondChara == null) {
			yield return this.StartCoroutine(runIneffective());
			yield break;
		}

		Vector3 iconPos = m_FirstChara.getIconPositon();
		var ef01 = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillHideCallBack>();
		ef01.load();
		ef01.repositionMoveToLwf(iconPos.x, iconPos.y);
		ef01.hideIconCallback = () => {
			StartCoroutine(playMove());
		};

		iconPos = m_SecondChara.getIconPositon();
		var ef02 = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef02.load();
		ef02.repositionMoveToLwf(iconPos.x, iconPos.y);

		ef01.play();
		ef02.play();
		while(true) {
			if(!ef01.isPlaying && !ef02.isPlaying) {
				break;
			}
			yield return 0;
		}
		Destroy(ef01.gameObject);
		Destroy(ef02.gameObject);
	}

	private void selectSecondChara() {
		int index = 0;
		m_SecondChara = null;
		if(m_FirstChara.isPlayer) {
			index = m_FirstChara.battlePosId + BattleDefine.LINE_CHARA_NUM;
		} else {
			index = m_FirstChara.battlePosId - BattleDefine.LINE_CHARA_NUM;
		}
		// An index off the field or an inactive character leaves m_SecondChara null, and runImpl
		// then takes the ineffective path.
		if(index < 0 || index > BattleDefine.FIELD_SIZE - 1) {
			return;
		}
		BattleChara chara = this.battleController.getExistCardData(index);
		if(!chara.isActive) {
			return;
		}
		m_SecondChara = chara;
	}

	private IEnumerator playMove() {
		Vector3 basePos = new Vector3(m_FirstChara.transform.localPosition.x, m_FirstChara.transform.localPosition.y);
		Vector3 targetPos = new Vector3(m_SecondChara.transform.localPosition.x, m_SecondChara.transform.localPosition.y);
		float rate = 1f;
		// rate is multiplied by m_LerpRate^(deltaTime*30), so it shrinks at the same speed per
		// second at any frame rate. At 30 fps with 0.8 it drops below 0.01 after 21 frames (0.8^21
		// ≈ 0.0092).
		while(rate > 0.01f) {
			rate *= Mathf.Pow(m_LerpRate, Time.deltaTime * 30);
			m_FirstChara.transform.localPosition = Vector3.Lerp(basePos, targetPos, 1f - rate);
			m_SecondChara.transform.localPosition = Vector3.Slerp(basePos, targetPos, rate);
			yield return 0;
		}
		// The loop can stop with up to 1% of the distance left, so both characters are snapped to
		// their exact end points.
		m_FirstChara.transform.localPosition = targetPos;
		m_SecondChara.transform.localPosition = basePos;

		int index = m_FirstChara.battlePosId;
		m_FirstChara.battlePosId = m_SecondChara.battlePosId;
		m_SecondChara.battlePosId = index;

		this.battleController.moveCharaList.Add(m_FirstChara);
		this.battleController.moveCharaList.Add(m_SecondChara);
	}
}
