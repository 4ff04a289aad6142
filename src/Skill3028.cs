/*
 * Spends all of the deck's mana to strike mana+1 times. Each strike reselects a target, deals the
 * inherited damage and then removes one random direction from that target. When the removed
 * direction is flagged in the side's BATTLE_CHANGE_MOVES table, the target also loses its
 * promotion. Each step is awaited, so strikes and their effects run one after another.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3028 : SkillOnceDamage {
	private int m_UseMana;
	public float m_ApplyDelay;
	public int m_MoveDirEffectIndex;
	private LWFSkillSimple m_MoveDirEffect;

	protected override void Start() {
		base.Start();
		m_UseMana = 0;
		m_MoveDirEffect = loadEffectIndex(m_MoveDirEffectIndex);
	}

	protected override IEnumerator runImpl() {
		this.memoryUseMana();
		yield return StartCoroutine(runUseMana());
		
		// Example: mana 2 gives three strikes. A strike that finds no target is skipped, but the
		// loop goes on.
		for(int i = 0; i < m_UseMana; i ++) {
			yield return this.StartCoroutine(runDamage());
		}
		// Reset so the count from this cast is not carried into the next one.
		m_UseMana = 0;
	}

	private void memoryUseMana() {
		m_UseMana = this.actor.deck.mana + 1;
	}

	private IEnumerator runUseMana() {
		this.actor.deck.mana = 0;
		yield return this.StartCoroutine(this.actor.deck.playManaGauge());
	}

	private IEnumerator runDamage() {
		yield return this.StartCoroutine(this.selector.select());
		if(this.selector.getTarget() == null) {
			yield break;
		}
		yield return this.StartCoroutine(base.runImpl());
		yield return this.StartCoroutine(this.runMoveDirDelete());
	}

	private IEnumerator runMoveDirDelete() {
		BattleChara target = this.selector.getTarget();
		// A direction counts if it is set in either moves or baseMoves. With none set, no effect
		// plays.
		int[] indexs = this.moveDirIndex(target);
		if(indexs.Length <= 0) {
			yield break;
		}

		var ef = (Instantiate(m_MoveDirEffect.gameObject) as GameObject).GetComponent<LWFSkillShowCallBack>();
		ef.load();
		Vector3 iconPos = target.getIconPositon();
		ef.repositionMoveToLwf(iconPos.x, iconPos.y);

		// The copy starts from moves; the chosen index becomes false in it even when only
		// baseMoves had it set.
		bool[] moves = (bool[])target.moves.Clone();
		int resultIndex = indexs[RandomWrapper.Range(0, indexs.Length)];
		moves[resultIndex] = false;

		if(target.isPlayer) {
			if(BattleDefine.BATTLE_CHANGE_MOVES[resultIndex]) {
				target.isPromoted = false;
			}
		} else {
			if(BattleDefine.BATTLE_CHANGE_MOVES_ENEMY[resultIndex]) {
				target.isPromoted = false;
			}
		}

		// The new moves apply only when the effect shows its icon. A further clone is passed, so
		// the array held by the closure is not shared.
		ef.showIconCallback = () => {
			target.setBaseMoves((bool[])moves.Clone());
		};

		ef.play();
		while(ef.isPlaying) {
			yield return 0;
		}
		Destroy(ef.gameObject);
	}

	private int[] moveDirIndex(BattleChara chara) {
		List<int> indexs = new List<int>();

		for(int i = 0; i < chara.moves.Length; i ++) {
			if(chara.moves[i] || chara.baseMoves[i]) {
				indexs.Add(i);
			}
		}
		return indexs.ToArray();
	}
}
