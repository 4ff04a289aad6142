/*
 * Runs the human side's turns. Awake binds player character components to the icons numbered after
 * the enemy's and finds the turn counter label. _initializeImpl loads the player deck and the turn
 * limit, and sets up three tutorial movies with their callbacks until the battle tutorial is
 * finished. Each turn, activateTurn enables input and sets m_IsWaiting, and selectAction plays the
 * current tutorial step or saves the turn start, then waits. selectMove or the escape button
 * clears the flag to end that wait. A turn limit of 0 means no limit; otherwise
 * countDownAndCheckTurnLimit counts it down.
 */
using UnityEngine;
using System.Collections;

public class BattleDeckPlayer : BattleDeck
{
	/// <summary>
	/// Steps run in declaration order; selectAction advances one step per completed turn until END.
	/// </summary>
	enum eTutorialStep
	{
		TUTORIAL_MOVE,
		TUTORIAL_SKILL,
		TUTORIAL_CHEER,
		END,
	}

	/// <summary>
	/// Set in activateTurn and cleared by selectMove or escape; selectAction waits frame by frame
	/// until it is false.
	/// </summary>
	bool				m_IsWaiting;
	int					m_TurnLimit;
	eTutorialStep			m_TutorialStep;

	LWFTutorial[]		m_Tutorial;
	LWFTutorial[]		m_Parts;

	UILabel				m_Skill;
	GameObject			m_TurnInfo;
	UILabel				m_TurnLabel;

	public int turnLimit {
		get { return m_TurnLimit; }
		set { m_TurnLimit = value; }
	}

	override protected void Awake()
	{
		base.Awake ();

		m_TurnIcon = GameObject.Find("PlayerTurnIcon").AddComponent<BattleTurnIcon>();
		m_TurnIcon.isPlayer = true;

		m_BattleCharaList = new System.Collections.Generic.List<BattleChara>();
		for(int i = 0;i < GlobalDefine.DECK_CARD_MAX;++i)
		{
			// Player icons follow the enemy ones, numbered DECK_CARD_MAX+1 upward, on squares
			// DECK_CARD_MAX upward in list order.
			GameObject cardImage = GameObject.Find("CharaIcon" + (GlobalDefine.DECK_CARD_MAX + i + 1).ToString("00"));
			BattleChara battleChara = cardImage.AddComponent<BattleCharaPlayer>();
			battleChara.battlePosId = i + GlobalDefine.DECK_CARD_MAX;
			m_BattleCharaList.Add(battleChara);
		}

		m_TurnInfo = GameObject.Find("TurnInfo");
		m_TurnLabel = m_TurnInfo.transform.FindChild("TurnNum").GetComponent<UILabel>();
	}
	
	override protected void _initializeImpl()
	{
		m_IsPlayer = true;
		
		BattleFixedDeck deckData = calvonor.SingletonMono<BattleData>.instance.playerDeck;
		for(int i = 0;i < charaList.Count;++i)
		{
			BattleFixedCard cardData = deckData.cardList[i];
			charaList[i].battleId = i;
			charaList[i].initialize(this, cardData);
		}

		m_HeaderInfo = BattleFieldController.getComponent().header.playerInfo;
		headerInfo.setBattleDeck(deckData);

		GameObject tutorialRoot = GameObject.Find("Tutorial");
		// This is the same bit (64) the enemy deck checks; while it is clear the battle tutorial
		// is set up, otherwise its objects are destroyed.
		if ((calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & (1 << 6)) == 0)
		{
			m_Skill = GameObject.Find("CharaSkillName").GetComponent<UILabel>();

			m_Tutorial = new LWFTutorial[3];
			for (int i = 0; i < m_Tutorial.Length; ++i)
			{
				m_Tutorial[i] = tutorialRoot.transform.FindChild(i.ToString()).GetComponent<LWFTutorial>();
			}

			m_Parts = new LWFTutorial[2];
			for (int i = 0; i < m_Parts.Length; ++i)
			{
				m_Parts[i] = tutorialRoot.transform.FindChild("Parts_" + i).GetComponent<LWFTutorial>();
			}

			m_Tutorial[0].setLWF("05010");
			// Re-enables the leader's button when the first movie reaches its wait point, so the
			// prescribed move can be made.
			m_Tutorial[0].waitCallBack = delegate()
			{
				leader.BroadcastMessage("setButtonEnabled", true, SendMessageOptions.DontRequireReceiver);
			};

			m_Tutorial[1].setLWF("05020");
			m_Parts[0].setLWF("Arrow04", "Arrow");
			m_Tutorial[1].attentionCallBack01 = delegate() {
				// Places the arrow at the right edge of the skill name label, converted into this
				// object's local space.
				Vector3 pos = transform.InverseTransformPoint(m_Skill.transform.position);
				pos.x += m_Skill.printedSize.x / 2;
				m_Parts[0].repositionMoveToLwf(pos.x, pos.y);
				m_Parts[0].startMovie();
			};
			m_Tutorial[1].attentionOffCallBack01 = delegate()
			{
				m_Parts[0].stopMovie();
			};

			m_Parts[1].setLWF("Arrow03", "Arrow");
			m_Tutorial[1].attentionCallBack02 = delegate() {
				Vector3 pos = headerInfo.getManaIconPos(0);
				m_Parts[1].repositionMoveToLwf(pos.x, pos.y);
				m_Parts[1].startMovie();
			};
			m_Tutorial[1].attentionOffCallBack02 = delegate()
			{
				m_Parts[1].stopMovie();
			};

			m_Tutorial[1].finishCallBack = delegate()
			{
				m_Tutorial[1].stopMovie();
				battleController.BroadcastMessage("setButtonEnabled", true, SendMessageOptions.DontRequireReceiver);
			};

			m_Tutorial[2].setLWF("05030");
			// When the last tutorial finishes, it saves the turn start, reports progress to the
			// server and sends the tutorial event.
			m_Tutorial[2].finishCallBack = delegate() {
				battleController.save(BattleDefine.SavePoint.START_TURN);
				StartCoroutine(requestTutorialBattle(tutorialRoot));
				PartytrackUtil.sendEvent(PartytrackUtil.eEvent.TUTORIAL_BATTLE);
			};

			m_TutorialStep = eTutorialStep.TUTORIAL_MOVE;
		}
		else
		{
			m_TutorialStep = eTutorialStep.END;
			UnityEngine.Object.Destroy(tutorialRoot);
		}

		m_TurnLimit = calvonor.SingletonMono<BattleData>.instance.turnLimitation;
		if (m_TurnLimit == 0)
		{
			m_TurnInfo.SetActive(false);
		}
		else
		{
			m_TurnLabel.text = "" + m_TurnLimit;
		}
	}

	IEnumerator requestTutorialBattle(GameObject tutorialRoot)
	{
		TutorialProgressBattleAPI.Request request = new TutorialProgressBattleAPI.Request();
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestTutorialProgressBattle(request, null));
		// When pushDialogDispose is set after the request, the method stops here, leaving the
		// movie running, buttons disabled and the tutorial objects in place.
		if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
		{
			yield break;
		}
		m_Tutorial[2].stopMovie();
		battleController.header.setActiveButton(true);
		battleController.BroadcastMessage("setButtonEnabled", true, SendMessageOptions.DontRequireReceiver);

		UnityEngine.Object.Destroy(tutorialRoot);
	}

	void callbackOnPushEscape()
	{
		// Clearing m_IsWaiting ends selectAction's wait; the ESCAPE result then skips the
		// SELECT_ACTION save.
		battleController.result = BattleDefine.Result.ESCAPE;
		battleController.header.setActiveButton(false);
		battleController.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);
		m_IsWaiting = false;
	}

	override public void activateTurn()
	{
		base.activateTurn();

		battleController.header.setActiveButton(true);
		// The escape handler is attached during the player's turn and removed again in selectMove.
		battleController.header.onPushEscapeHandler = callbackOnPushEscape;
		battleController.BroadcastMessage("setButtonEnabled", true, SendMessageOptions.DontRequireReceiver);

		leader.setOnClickEvent();
		m_IsWaiting = true;
	}

	public override void selectMove(BattleChara chara, int index)
	{
		base.selectMove(chara, index);
		
		battleController.header.setActiveButton(false);
		battleController.header.onPushEscapeHandler = null;
		battleController.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);

		m_IsWaiting = false;
		// Stops the first tutorial movie once the player has made the prescribed move.
		if (m_TutorialStep == eTutorialStep.TUTORIAL_MOVE)
		{
			m_Tutorial[0].stopMovie();
		}
	}
	

	public override IEnumerator selectAction()
	{
		if (m_TutorialStep != eTutorialStep.END)
		{
			playTutorial();
		}
		else
		{
			battleController.save(BattleDefine.SavePoint.START_TURN);
		}
		
		while(m_IsWaiting){
			yield return 0;
		}

		// During the tutorial nothing is saved after the action; the step just advances, reaching
		// END after the cheer step.
		if (m_TutorialStep != eTutorialStep.END)
		{
			m_TutorialStep++;
		}
		else if (battleController.result != BattleDefine.Result.ESCAPE)
		{
			battleController.save(BattleDefine.SavePoint.SELECT_ACTION);
		}
	}


	void playTutorial()
	{
		switch (m_TutorialStep)
		{
		case eTutorialStep.TUTORIAL_MOVE:
			battleController.header.setActiveButton(false);
			battleController.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);
			// Only index 1 of the nine move flags is set, so the leader has a single move during
			// the first tutorial step.
			leader.moves = new bool[] { false, true, false, false, false, false, false, false, false };
			m_Tutorial[0].startMovie();
			break;
		case eTutorialStep.TUTORIAL_SKILL:
			battleController.header.setActiveButton(false);
			battleController.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);
			// Clone gives moves its own array, so later changes to moves leave baseMoves intact.
			leader.moves = (bool[])leader.baseMoves.Clone();
			m_Tutorial[1].startMovie();
			break;
		case eTutorialStep.TUTORIAL_CHEER:
			battleController.header.setActiveButton(false);
			battleController.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);
			m_Tutorial[2].startMovie();
			break;
		}
	}

	public override void restore()
	{
		base.restore();

		// The saved limit replaces the current one; the counter is shown again because
		// initialization may have hidden it.
		m_TurnLimit = calvonor.SingletonMono<BattleData>.instance.saveData.turnLimit;
		if (m_TurnLimit == 0)
		{
			m_TurnInfo.SetActive(false);
		}
		else
		{
			m_TurnInfo.SetActive(true);
			m_TurnLabel.text = "" + m_TurnLimit;
		}
	}

	/// <summary>
	/// Decrements a nonzero limit, shows it, and returns true only when it reaches 0 on this call.
	/// For example, 1 becomes 0 and returns true, while 0 on entry means no limit and returns false
	/// without counting.
	/// </summary>
	public bool countDownAndCheckTurnLimit()
	{
		if (m_TurnLimit == 0)
		{
			return false;
		}
		m_TurnLabel.text = "" + --m_TurnLimit;
		if (m_TurnLimit > 0)
		{
			return false;
		}
		return true;
	}
}
