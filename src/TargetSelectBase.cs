/*
 * Abstract base for skill target selectors that live on Unity components. Start caches the battle
 * controller, a caller assigns skill, runs select as a coroutine, and then reads getTarget or
 * getTargetList. playerDeck and enemyDeck are relative to the skill's actor, so skill must be set
 * before either is read.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public abstract class TargetSelectBase : MonoBehaviour {
	protected BattleFieldController m_BattleController;
	protected SkillBase m_Skill;

	public abstract IEnumerator select();

	public BattleFieldController battleController {
		get {
			return this.m_BattleController;
		}
	}

	public SkillBase skill {
		get {
			return this.m_Skill;
		}
		set {
			this.m_Skill = value;
		}
	}

	public BattleDeck playerDeck {
		get {
			// Returns the controller's enemyDeck when the actor is not a player, so "player" here
			// means the actor's own side.
			return this.skill.actor.isPlayer ? this.battleController.playerDeck : this.battleController.enemyDeck;
		}
	}

	public BattleDeck enemyDeck {
		get {
			return this.skill.actor.isPlayer ? this.battleController.enemyDeck : this.battleController.playerDeck;
		}
	}

	protected virtual void Start() {
		this.m_BattleController = BattleFieldController.getComponent();
	}

	public virtual bool isUsable() {
		return true;
	}

	public virtual bool isAutoSelect() {
		return true;
	}

	public virtual BattleChara getTarget() {
		return null;
	}

	public virtual List<BattleChara> getTargetList() {
		return null;
	}

	protected virtual void setupAction(System.Action<BattleChara> pushHandler) {
		// pushHandler is reached through the type name, so it is static and replaces the handler
		// shared by every thumbnail button.
		BattleCharaButtonThumbImage.pushHandler = pushHandler;
	}

	protected void resetActiveIcon() {
		this.playerDeck.resetActiveIcon();
		this.enemyDeck.resetActiveIcon();
	}
}
