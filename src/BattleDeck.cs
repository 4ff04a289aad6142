/*
 * Holds one side's battle state: its cards, the subset that exists on the field, the leader, mana
 * and the move chosen for the turn. initialize must run first. It gets the field controller and
 * lets the subclass fill the card list. It then sets starting mana, builds the exist list and
 * marks the card at the fixed deck's leader index. A chosen move (actor and target slot) is
 * animated by playMove or playMoveDropAxc, which swap board positions with the card at the target.
 * Alive and dead lists are rebuilt from the exist list on every access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using calvonor;

public abstract class BattleDeck : MonoBehaviour
{
	protected BattleHeaderUserInfo m_HeaderInfo;
	protected List<BattleChara> m_BattleCharaList;
	/// <summary>
	/// Cards of m_BattleCharaList whose isExists is true, built once in initialize. Alive, dead,
	/// passive and icon queries all read this list.
	/// </summary>
	protected List<BattleChara> m_ExistList;
	protected BattleChara m_Leader;
	/// <summary>
	/// The property setter does no range check, so the value is clamped to [0, MANA_MAX] only when
	/// the play/update mana methods run.
	/// </summary>
	protected int m_Mana;
	protected BattleChara m_Actor;
	/// <summary>
	/// Board slot the actor moves to; used as an index into battleController.cardPos and as a
	/// battlePosId.
	/// </summary>
	protected int m_TargetIndex;
	protected BattleTurnIcon m_TurnIcon;
	protected bool m_IsPlayer;
	protected BattleFieldController m_BattleController;
	protected bool m_IsDragDropMove = false;

	public bool isDragDropMove {
		set { m_IsDragDropMove = value; }
		get { return m_IsDragDropMove; }
	}

	public BattleHeaderUserInfo headerInfo {
		get { return m_HeaderInfo; }
	}

	public List<BattleChara> charaList {
		get { return m_BattleCharaList; }
	}

	public List<BattleChara> existList {
		get { return m_ExistList; }
	}

	public BattleChara leader {
		get { return m_Leader; }
	}

	public int mana {
		get { return m_Mana; }
		set { m_Mana = value;}
	}

	public BattleChara actor {
		get { return m_Actor; }
		set { m_Actor = value;}
	}

	public int targetIndex {
		get { return m_TargetIndex; }
		set { m_TargetIndex = value; }
	}

	public BattleTurnIcon turnIcon
	{
		get { return m_TurnIcon; }
	}

	public BattleFieldController battleController {
		get { return m_BattleController; }
	}

	protected virtual void Awake()
	{
	}

	public void initialize()
	{
		gameObject.SetActive(true);
		m_BattleController = BattleFieldController.getComponent();

		// _initializeImpl has to fill m_BattleCharaList before setExistList and the loop below
		// read it.
		_initializeImpl();
		mana = BattleDefine.MANA_INITIAL;
		setExistList();

		BattleFixedDeck fixedDeck =
			(m_IsPlayer) ? SingletonMono<BattleData>.instance.playerDeck : SingletonMono<BattleData>.instance.enemyDeck;
		for(int i=0; i<m_BattleCharaList.Count; i++)
		{
			m_BattleCharaList[i].setupChara();
			if(i == fixedDeck.leaderIndex)
			{
				m_Leader = m_BattleCharaList[i];
				// Nine move flags with only index 4 false. The clone gives moves its own array, so
				// later edits to moves leave baseMoves intact.
				m_Leader.baseMoves = new bool[] { true, true, true, true, false, true, true, true, true };
				m_Leader.moves = (bool[])m_Leader.baseMoves.Clone();
				m_Leader.updateMoves();
				m_Leader.thumImage.enableLeaderIcon(true);
				m_Leader.isPromoted = true;
			}
			else if(m_BattleCharaList[i].moves != null)
			{
				// Non-leader cards whose moves array is null skip updateMoves.
				m_BattleCharaList[i].updateMoves();
			}
		}

		resetActiveIcon();
		// Existing cards start hidden and with their thumbnail buttons disabled.
		for(int i=0; i<m_ExistList.Count; i++)
		{
			m_ExistList[i].thumImage.charaThumbImage.setButtonEnabled(false);
			m_ExistList[i].gameObject.SetActive(false);
		}
	}

	public bool isAlive()
	{
		for(int i=0; i<m_ExistList.Count; i++)
		{
			if(m_ExistList[i].isAlive == true)
			{
				return true;
			}
		}

		return false;
	}

	public List<BattleChara> aliveList
	{
		get
		{
			List<BattleChara> list = new List<BattleChara>();
			foreach(BattleChara chara in existList)
			{
				if(chara.isAlive == true)
				{
					list.Add(chara);
				}
			}

			return list;
		}
	}

	public List<BattleChara> deadList
	{
		get
		{
			List<BattleChara> list = new List<BattleChara>();
			foreach(BattleChara chara in existList)
			{
				if(chara.isAlive == false)
				{
					list.Add(chara);
				}
			}

			return list;
		}
	}

	/// <summary>
	/// A card qualifies if its native skill fires at the given timing. Dead cards are dropped,
	/// except at SKILL_TIMING_ATTACK_END, where an active card is kept whatever its alive state.
	/// </summary>
	public List<BattleChara> getPassiveList(int timing)
	{
		List<BattleChara> list = new List<BattleChara>();
		foreach(BattleChara chara in existList)
		{
			if(chara.skillNative == null)
			{
				continue;
			}
			if(chara.skillNative.timing != timing)
			{
				continue;
			}
			if(timing == BattleDefine.SKILL_TIMING_ATTACK_END && chara.isActive == true)
			{
				list.Add(chara);
				continue;
			}
			else if(chara.isAlive == false)
			{
				continue;
			}

			list.Add(chara);
		}

		// Sorts by descending priority (b - a): priorities 3 and 7 come out as 7 then 3.
		list.Sort(delegate(BattleChara a, BattleChara b)
		{
			return b.skillNative.skillEntity.priority - a.skillNative.skillEntity.priority;
		});

		return list;
	}

	/// <summary>
	/// Copies saved stats onto each existing card matched by battleId; cards without a saved record
	/// keep their current state.
	/// </summary>
	public virtual void restore()
	{
		BattleSaveData sdata = SingletonMono<BattleData>.instance.saveData;
		foreach(BattleChara chara in existList)
		{
			BattleSaveChara schara = sdata.getChara(chara.battleId);
			if(schara == null)
				continue;

			chara.hp = schara.hp;
			chara.attack = schara.attack;
			chara.baseMaxHp = schara.baseHp;
			chara.baseAttack = schara.baseAttack;
			chara.isPromoted = schara.isPromoted;
			chara.skillPriority = schara.skillPriority;

			chara.setBaseMoves((bool[])schara.baseMoves.Clone());
			if(chara.skillNative != null)
				chara.skillNative.changeCost = schara.skillCost;

			// A saved hp of 0 or less restores the card as DEAD.
			if(chara.hp <= 0)
				chara.condition = BattleDefine.Condition.DEAD;

			chara.gameObject.SetActive(true);
			chara.resetActivateIcon();
			chara.resetHpBar();
			chara.updateAttack();

			for(int i=0; i<schara.stackSkill.Count; i++)
			{
				Debug.Log(schara.stackSkill[i]);
				JsonData json = JsonMapper.ToObject(schara.stackSkill[i]);
				// The "skillName" field picks the stack skill type. The stacker is set before
				// parse and attach run.
				SkillStackBase skill = chara.createStackSkill((string)json["skillName"]);
				skill.stacker = chara;
				skill.parse(json);
				chara.stackSkillList.Add(skill);
				skill.attach();
			}

			// When the saved slot differs, the card swaps places with whichever card now sits in
			// that slot, exchanging both transforms and both position ids.
			if(schara.battlePosId != chara.battlePosId)
			{
				BattleChara target = battleController.getExistCardData(schara.battlePosId);

				chara.transform.localPosition = battleController.cardPos[schara.battlePosId];
				target.transform.localPosition = battleController.cardPos[chara.battlePosId];
				target.battlePosId = chara.battlePosId;
				chara.battlePosId = schara.battlePosId;
			}
		}

		updateEnableSkillIcon();
	}

	public void resetActiveIcon()
	{
		for(int i=0; i<m_ExistList.Count; i++)
		{
			m_ExistList[i].resetActivateIcon();
		}
	}

	private void setExistList()
	{
		m_ExistList = new List<BattleChara>();
		for(int i=0; i<charaList.Count; i++)
		{
			if(charaList[i].isExists)
			{
				m_ExistList.Add(charaList[i]);
			}
		}
	}

	/// <summary>
	/// Waits for the gauge animation before refreshing the mana icon. updateManaGauge sets the
	/// gauge at once, and updateMana leaves the icon alone.
	/// </summary>
	public IEnumerator playManaGauge()
	{
		mana = Mathf.Clamp(mana, 0, BattleDefine.MANA_MAX);
		yield return StartCoroutine(headerInfo.playManaGauge(mana));
		headerInfo.setManaIcon();

		updateEnableSkillIcon();
	}

	public void updateManaGauge()
	{
		mana = Mathf.Clamp(mana, 0, BattleDefine.MANA_MAX);
		headerInfo.mana = mana;
		headerInfo.setManaIcon();

		updateEnableSkillIcon();
	}

	public void updateMana()
	{
		mana = Mathf.Clamp(mana, 0, BattleDefine.MANA_MAX);
		headerInfo.mana = mana;

		updateEnableSkillIcon();
	}

	public void updateEnableSkillIcon()
	{
		foreach(BattleChara chara in aliveList)
		{
			// Cards with skillId 0 keep their skill icon unchanged.
			if(chara.cardEntity.skillId == 0)
				continue;

			if(chara.skillNative == null)
			{
				chara.thumImage.enableSkillIcon(false);
				continue;
			}
			chara.thumImage.enableSkillIcon(chara.skillNative.isUsable());
		}
	}

	public void updateStackSkillIcon() {
		// aliveList builds a new list on every access, so this loop rebuilds it for each check and
		// each index.
		for (int i = 0; i < aliveList.Count; i++) {
			aliveList[i].updateStackSkillIcon();
		}
	}

	public virtual void activateTurn()
	{
		m_Actor = null;
		m_IsDragDropMove = false;
	}

	public virtual void selectMove(BattleChara chara, int index)
	{
		m_Actor = chara;
		m_TargetIndex = index;
	}

	public IEnumerator playMove()
	{
		if(m_Actor == null)
		{
			Debug.LogError("ACTOR IS NOT SELECTED : " + this);
			yield break;
		}

		// Raised depth draws the moving card above the others until it arrives.
		actor.thumImage.charaThumbImage.depthController.addDepth(BattleDefine.DRAG_ITEM_DEPTH);

		Vector3 pos = battleController.cardPos[m_TargetIndex];
		Vector3 basePos = new Vector3(m_Actor.transform.localPosition.x, m_Actor.transform.localPosition.y);
		float rate = 1;
		while(rate > 0.01f)
		{
			// Eases toward the target. At 30 fps the exponent is 1, so rate shrinks by
			// CHARA_MOVE_RATE per frame whatever the frame rate. The loop stops once 99% of the
			// way, and the card then snaps to pos.
			rate *= Mathf.Pow(BattleDefine.CHARA_MOVE_RATE, Time.deltaTime * 30f);
			actor.transform.localPosition = Vector3.Lerp(basePos, pos, 1 - rate);
			yield return 0;
		}

		actor.thumImage.charaThumbImage.depthController.addDepth(-BattleDefine.DRAG_ITEM_DEPTH);

		BattleChara targetChara = battleController.getExistCardData(m_TargetIndex);
		m_Actor.transform.localPosition = pos;
		// Swap: the card at the target slot moves to the actor's old slot.
		targetChara.transform.localPosition = battleController.cardPos[m_Actor.battlePosId];
		targetChara.battlePosId = m_Actor.battlePosId;
		m_Actor.battlePosId = m_TargetIndex;
	}

	public IEnumerator playMoveDropAxc()
	{
		if(m_Actor == null)
		{
			Debug.LogError("ACTOR IS NOT SELECTED : " + this);
			yield break;
		}

		Vector3 pos = battleController.cardPos[m_Actor.battlePosId];
		Vector3 basePos = new Vector3(m_Actor.transform.localPosition.x, m_Actor.transform.localPosition.y);
		Vector3 targetPos = battleController.cardPos[m_TargetIndex];
		float distanceRate = Vector3.Distance(pos, targetPos);
		float mineDistance = Vector3.Distance(basePos, targetPos);
		// Start fraction scales with how far the card was already dragged. For example, a slot 200
		// units from the target with the card dropped 100 away gives 0.01*200/100 = 0.02.
		float rate = 0.01f * distanceRate / mineDistance;
		while(rate < 1)
		{
			// At 30 fps rate grows fivefold per frame: 0.02, 0.1, 0.5, 2.5, so the loop ends after
			// four frames. Vector3.Lerp clamps t to 1, and the card then snaps to targetPos.
			rate *= Mathf.Pow(5f, Time.deltaTime * 30f);
			actor.transform.localPosition = Vector3.Lerp(basePos, targetPos, rate);
			yield return 0;
		}

		BattleChara targetChara = battleController.getExistCardData(m_TargetIndex);
		m_Actor.transform.localPosition = targetPos;
		targetChara.transform.localPosition = battleController.cardPos[m_Actor.battlePosId];
		targetChara.battlePosId = m_Actor.battlePosId;
		m_Actor.battlePosId = m_TargetIndex;
	}

	/// <summary>
	/// Spawns one enter effect per existing card at its icon position and plays them all together.
	/// </summary>
	public IEnumerator enterBattleChara()
	{
		List<BattleEffectCharaEnter> effectList = new List<BattleEffectCharaEnter>();
		for(int i=0; i<m_ExistList.Count; i++)
		{
			Vector3 iconPos = m_ExistList[i].getIconPositon();
			BattleEffectCharaEnter ef = battleController.cloneAndLoadCharaEnter();
			ef.repositionMoveToLwf(iconPos.x, iconPos.y);
			ef.targetObject = m_ExistList[i].gameObject;

			effectList.Add(ef);
		}

		for(int i=0; i<effectList.Count; i++)
		{
			effectList[i].play();
		}

		// Only the last effect is polled; all effects are destroyed once it stops playing.
		BattleEffectCharaEnter effect = effectList[effectList.Count - 1];
		while(effect.isPlaying == true)
		{
			yield return 0;
		}

		for(int i=0; i<effectList.Count; i++)
		{
			Destroy(effectList[i].gameObject);
		}
	}

	/// <summary>
	/// Each of the 12 slots holds the highest attack among alive cards that can move there,
	/// excluding squares holding this side's own cards. If cards with attack 3 and 5 both reach
	/// slot 2, slot 2 is 5; unreachable slots stay 0.
	/// </summary>
	public int[] getHazardMap()
	{
		int[] value = new int[12];
		foreach(BattleChara chara in aliveList)
		{
			List<int> indexs = chara.getCanMoveIndexsWithoutMyChara();
			for(int i=0; i<indexs.Count; i++)
			{
				int index = indexs[i];
				if(value[index] < chara.attack)
					value[index] = chara.attack;
			}
		}

		return value;
	}

	/// <summary>
	/// True as soon as any alive card has at least one reachable slot.
	/// </summary>
	public bool getIsCanMove()
	{
		for(int i=0; i<aliveList.Count; i++)
		{
			if(aliveList[i].getCanMoveIndexs().Count > 0)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Lists one Move per (card, reachable slot) pair, each with value 0 for the caller to score.
	/// </summary>
	protected List<Move> findAllMove()
	{
		List<int> indexs = new List<int>();
		List<Move> allMoveList = new List<Move>();
		foreach(BattleChara withCharaItem in aliveList)
		{
			indexs = withCharaItem.getCanMoveIndexs();
			if(indexs.Count == 0)
				continue;

			foreach(int moveIndex in indexs)
			{
				Move move = new Move();
				move.selectChara = withCharaItem;
				move.selectIndex = moveIndex;
				move.value = 0;
				allMoveList.Add(move);
			}
		}

		return allMoveList;
	}

	#region INTERFACE
	/// <summary>
	/// Runs inside initialize before m_BattleCharaList and m_IsPlayer are read, so both must be set
	/// by the time it returns.
	/// </summary>
	protected abstract void _initializeImpl();

	public abstract IEnumerator selectAction();
	#endregion

	#region HACK
	/// <summary>
	/// One candidate move: the card to move, its destination slot and a score.
	/// </summary>
	public class Move
	{
		public BattleChara selectChara;
		public int selectIndex;
		public int value;
	}
	#endregion
}
