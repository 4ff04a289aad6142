/*
 * Chooses moves for the computer-controlled side of the battle. Awake binds enemy character
 * components to the icon objects, and _initializeImpl fills them from the stored enemy deck. On
 * its turn, selectAction asks getNextMove for a move. getNextMove collects every legal move, lets
 * a fixed sequence of eval methods each add points to Move.value, then plays the highest-scoring
 * move. The large bonuses (2000, 1500, 1400, 400 and up) decide winning, king-threatening,
 * escaping and advancing moves, while the small ones and a random term rank ordinary moves.
 * Squares form rows of three, so index/3 is the row and index%3 the column.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleDeckEnemy : BattleDeck
{
	/// <summary>
	/// Set once per battle from the user level; when false, the king-advance scoring in
	/// evalCanAchieveKing is skipped.
	/// </summary>
	bool		isCheckAchieve;

	override protected void Awake()
	{
		base.Awake ();

		m_TurnIcon = GameObject.Find("EnemyTurnIcon").AddComponent<BattleTurnIcon>();
		m_TurnIcon.isPlayer = false;

		m_BattleCharaList = new List<BattleChara>();
		// Icons are taken in descending order, so charaList[0] sits on square DECK_CARD_MAX-1 and
		// the last entry on square 0.
		for(int i = 0;i < GlobalDefine.DECK_CARD_MAX;++i)
		{
			GameObject cardImage = GameObject.Find("CharaIcon" + (GlobalDefine.DECK_CARD_MAX - i).ToString("00"));
			BattleCharaEnemy battleChara = cardImage.AddComponent<BattleCharaEnemy>();
			battleChara.battlePosId = (GlobalDefine.DECK_CARD_MAX - i) - 1;
			m_BattleCharaList.Add(battleChara);
		}
	}
	
	override protected void _initializeImpl()
	{
		m_IsPlayer = false;

		BattleFixedDeck deckData = calvonor.SingletonMono<BattleData>.instance.enemyDeck;
		int[] priority = calvonor.SingletonMono<BattleData>.instance.enemyPriority;
		int userLevel = calvonor.SingletonMono<ServerData>.instance.userData.lv;
		// Bit 64 of the tutorial progress is still clear during the first battle; its enemies go
		// through initializeAttack and get attack fixed at 5.
		bool isFirstBattle = (calvonor.SingletonMono<ServerData>.instance.userData.tutorialProgress & 64) == 0;

		for(int i = 0;i < charaList.Count;++i)
		{
			BattleFixedCard cardData = deckData.cardList[i];
			// Enemy battle ids start at 10, while the player deck assigns ids from 0.
			charaList[i].battleId = 10 + i;
			if(isFirstBattle) {
				charaList[i].initializeAttack(this, cardData);
				charaList[i].attack = 5;
			} else {
				charaList[i].initialize(this, cardData);
			}
			// priority is indexed in deck order, so it needs at least as many entries as
			// charaList.
			charaList[i].skillPriority = priority[i];
		}

		isCheckAchieve = userLevel > BattleDefine.USER_LEVEL_ACHIEVE ? true : false;

		m_HeaderInfo = BattleFieldController.getComponent().header.enemyInfo;
		headerInfo.setBattleDeck(deckData);

		m_IsDragDropMove = false;
	}



	override public void activateTurn()
	{
		base.activateTurn();
	}
	
	public override IEnumerator selectAction()
	{
		// The move is chosen first; the footer and the move itself only appear once the turn icon
		// has finished fading in.
		Move nextMove = getNextMove();
		while(m_TurnIcon.isFadeIn)
		{
			yield return 0;
		}
		// A null move ends the turn without acting.
		if(nextMove == null)
		{
			yield break;
		}
		nextMove.selectChara.showFooter();
		selectMove(nextMove.selectChara,nextMove.selectIndex);
	}

	Move getNextMove()
	{
		List<Move> moveList = findAllMove();

		int[] hazardMap = battleController.playerDeck.getHazardMap();


		// None of the scorers reads move.value, so each adds independently and their order does
		// not change the totals.
		evalCanKillPlayerKing(moveList);

		evalCanAttackPlayerKingWithEndLine(moveList);

		evalEscapeKing(moveList,hazardMap);

		if(isCheckAchieve) {
			evalCanAchieveKing(moveList,hazardMap);	
		}


		evalCanAttackAnyChara(moveList,hazardMap);

		evalCanMoveAnyChara(moveList);	


		evalOwnStatus(moveList);

		evalRandom(moveList);

		// Highest total first; OrderByDescending is stable, so tied moves keep findAllMove's order
		// before moveList[0] is taken.
		moveList = moveList.OrderByDescending(move => move.value).ToList();

		for(int i = 0;i < moveList.Count;++i)
		{
			Move move = moveList[i];
			Debug.Log("["+i+"]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);
		}

		// Updates the skill priority state of the chosen mover before the move is returned.
		moveList[0].selectChara.updateSkillPriorityLimit();

		return moveList[0];
	}

	List<BattleChara> sortOrderByCloseMyKing(List<BattleChara> battleCharaList)
	{
		// OrderBy is stable, so characters at equal distance keep the order of the incoming list.
		return battleCharaList.OrderBy(chara => calcDistanceMyKing(chara)).ToList();
	}

	int calcDistanceMyKing(BattleChara chara)
	{
		return calcDistanceToTargetPos(chara,leader.battlePosId);
	}

	/// <summary>
	/// Counts how many rounds of widening the chara's reachable set are needed before targetPos is
	/// in it. A target reachable in one move returns 0, and one reachable in two moves returns 1. A
	/// chara with no move list, or a target not reached within TURN_MAX rounds, returns TURN_MAX +
	/// 1.
	/// </summary>
	int calcDistanceToTargetPos(BattleChara chara,int targetPos)
	{
		List<int> moveNextPosList = chara.getCanMoveIndexsWithoutMyChara();
		if(moveNextPosList == null)
		{
			return BattleDefine.TURN_MAX + 1;
		}

		for(int i=0;i<BattleDefine.TURN_MAX;++i)
		{
			if(moveNextPosList.Contains(targetPos))
			{
				return i;
			}
			// Iterates over a ToList copy because moveNextPosList grows inside the loop; positions
			// added now are expanded in the next round.
			foreach(int pos in moveNextPosList.ToList())
			{
				List<int> nextPos = chara.getCanMoveIndexsWithoutMyChara(pos);
				foreach(int pos2 in nextPos)
				{
					if(moveNextPosList.Contains(pos2))
					{
						continue;
					}
					moveNextPosList.Add(pos2);
				}
			}
		}
		return BattleDefine.TURN_MAX + 1;
	}


	/// <summary>
	/// Gives extra points to moves of stronger own characters. With 4 alive, value starts at 3 and
	/// is decremented before use. The strongest gets 2, the next gets 1, and the loop then stops at
	/// 0, so the two weakest get nothing.
	/// </summary>
	void evalOwnStatus(List<Move> moveList)
	{
		List<BattleChara> sortPowerList = aliveList.OrderByDescending(chara => chara.attack).ToList();
		
		int value = sortPowerList.Count - 1;
		
		for(int i=0;i<sortPowerList.Count;++i)
		{
			if(--value == 0)
			{
				break;
			}
			
			foreach(Move move in moveList)
			{
				if(move.selectChara != sortPowerList[i])
				{
					continue;
				}
				move.value += value;
			}
		}
	}

	void evalRandom(List<Move> moveList)
	{
		foreach(Move move in moveList)
		{
			// Small random spread so equally scored moves are not always resolved the same way.
			move.value += RandomWrapper.Range(0,5);
		}
	}

	/// <summary>
	/// Scores moves that land on player characters or on the player king.
	/// </summary>
	void evalCanAttackAnyChara(List<Move> moveList,int[] hazardMap)
	{
		List<int> enemyPosList = new List<int>();
		foreach(BattleChara chara in battleController.playerDeck.aliveList)
		{
			enemyPosList.Add(chara.battlePosId);
		}

		List<BattleChara> sortCostList = battleController.playerDeck.aliveList.OrderByDescending(chara => chara.cardData.param.cost).ToList();
		List<BattleChara> sortHpList = battleController.playerDeck.aliveList.OrderBy(chara => chara.hp).ToList();
		List<BattleChara> sortPowerList = battleController.playerDeck.aliveList.OrderByDescending(chara => chara.attack).ToList();

		// Player characters are ranked by attack, then re-sorted by how fast each could reach the
		// enemy king; the stable sort keeps attack order among equal distances.
		sortPowerList = sortOrderByCloseMyKing(sortPowerList);

		List<Move> evalKingMoveList = new List<Move>();

		foreach(Move move in moveList)
		{
			if(enemyPosList.Contains(move.selectIndex))
			{
				move.value += 3;
				// The first target in that ranking is worth 15, the next ones 12, 9, 6 and 3, and
				// the rest 0.
				int value = 15;
				foreach(BattleChara chara in sortPowerList)
				{
					if(move.selectIndex == chara.battlePosId)
					{
						move.value += value;
					}
					value -= 3;
					if(value < 0)
					{
						value = 0;
					}
				}

				// The kill bonus needs attack strictly above the target's hp; equal hp does not
				// count.
				if(move.selectChara.attack > battleController.getCardData(move.selectIndex).hp)
				{
					move.value += 10;
					Debug.Log("[Kill the Soldier]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);

					// Takes the kill bonus back when the leader is the attacker and twice the
					// threat on the target square reaches its hp.
					if(move.selectChara == leader && (hazardMap[move.selectIndex] * 2) >= leader.hp)
					{
						Debug.Log("[but Leader Will Die]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);
						move.value -= 10;
					}
				}
				move.value += move.selectChara.getSkillPriorityValue();
			}
			if(move.selectIndex == battleController.playerDeck.leader.battlePosId)
			{
				move.value += 9;
				// The extra 6 applies when the player king is on squares 0 to 5, that is rows 0
				// and 1.
				if(battleController.playerDeck.leader.battlePosId < 6)
				{
					move.value += 6;
				}
				evalKingMoveList.Add(move);
			}
		}

		if(evalKingMoveList.Count == 0)
		{
			return;
		}

		int avgPower = 0;
		for(int i=0;i<aliveList.Count;++i)
		{
			avgPower += aliveList[i].attack;
		}
		// Integer division, so avgPower is the truncated mean attack of own alive characters.
		avgPower /= aliveList.Count;

		if(evalKingMoveList.Count == 1)
		{
			Move evalMove = evalKingMoveList[0];
			int nextHp =  battleController.playerDeck.leader.hp - evalMove.selectChara.attack;
			// With one attacker, the move gets +20 if the king's remaining hp is at or below that
			// attacker's attack and the threat on the square is below the attacker's hp. Otherwise
			// it gets +15 when the king drops to the average attack or less and the attacker is
			// not the enemy leader.
			if(nextHp <= evalMove.selectChara.attack && hazardMap[evalMove.selectIndex] < evalMove.selectChara.hp)
			{
				evalMove.value += 20;
			}
			else if(nextHp <= avgPower && evalMove.selectChara != leader)
			{
				evalMove.value += 15;
			}
		}
		else
		{
			int max = 0;
			int min = 0;
			// min takes the previous maximum whenever a new maximum appears; attacks 3, 5, 4 in
			// that order give max 5 and min 3.
			for(int i=0;i<evalKingMoveList.Count;++i)
			{
				int power = evalKingMoveList[i].selectChara.attack;
				if(max < power)
				{
					min = max;
					max = power;
				}
			}
			foreach(Move evalMove in evalKingMoveList)
			{
				int nextHp = battleController.playerDeck.leader.hp - evalMove.selectChara.attack;
				// With several attackers, a hit earns +20 when the king's remaining hp is at or
				// below min.
				if(nextHp <= min)
				{
					evalMove.value += 20;
				}
				else if(nextHp <= avgPower && evalMove.selectChara != leader)
				{
					evalMove.value += 15;
				}
			}
		}


	}


	/// <summary>
	/// Scores moves onto squares without a player character.
	/// </summary>
	void evalCanMoveAnyChara(List<Move> moveList)
	{
		List<int> enemyPosList = new List<int>();
		List<int> canEnemyMovePosList = new List<int>();
		foreach(BattleChara chara in battleController.playerDeck.aliveList)
		{
			enemyPosList.Add(chara.battlePosId);
			List<int> canMovePosList = chara.getCanMoveIndexs();
			foreach(int pos in canMovePosList)
			{
				if(canEnemyMovePosList.Contains(pos))
				{
					continue;
				}
				canEnemyMovePosList.Add(pos);
			}
		}
		
		List<Move> noCheckeMovelist = new List<Move>();
		foreach(Move move in moveList)
		{
			if(enemyPosList.Contains(move.selectIndex))
			{
				continue;
			}
			noCheckeMovelist.Add(move);
		}
		
		foreach(Move move in noCheckeMovelist)
		{
			// Adds 2 when the destination gives the character more move options than it has now.
			int nowMoveCount = move.selectChara.getCanMoveIndexs().Count;
			int nextMoveCount = move.selectChara.getCanMoveIndexs(move.selectIndex).Count;
			if(nowMoveCount < nextMoveCount)
			{
				move.value += 2;
			}
			// Moving the leader is discouraged: -3, plus -5 for each player character that can
			// reach the destination.
			if(move.selectChara == leader)
			{
				move.value -= 3;
				foreach(BattleChara chara in battleController.playerDeck.aliveList)
				{
					if(chara.getCanMoveIndexs().Contains(move.selectIndex))
					{
						move.value -= 5;
					}
				}
			}

			BattleChara playerLeader = battleController.playerDeck.leader;
			// While the player king is on a square below 9, moves into squares 0 to 5 gain 3.
			// Moves into 0 to 2 gain another 4 once the king is below 6.
			if(playerLeader.battlePosId < 9)
			{
				if(move.selectIndex < 6)
				{
					move.value += 3;
				}
				if(playerLeader.battlePosId < 6 && move.selectIndex < 3)
				{
					move.value += 4;
				}
			}
		}
	}

	void evalCanKillPlayerKing(List<Move> moveList)
	{
		BattleChara playerKingChara = battleController.playerDeck.leader;
		int playerKingPos = playerKingChara.battlePosId;
		foreach(Move move in moveList)
		{
			if(move.selectIndex == playerKingPos)
			{
				// Strictly more attack than the king's hp is needed; an equal value does not
				// score.
				if(move.selectChara.attack > playerKingChara.hp)
				{
					move.value += 2000;
					Debug.Log("[Kill the King]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);
				}
			}
		}
	}

	void evalCanAttackPlayerKingWithEndLine(List<Move> moveList)
	{
		BattleChara playerKingChara = battleController.playerDeck.leader;
		int playerKingPos = playerKingChara.battlePosId;
		// Only when the player king stands on squares 0 to 2; every move onto it then gets 1500
		// whatever the damage.
		if(playerKingPos > 2)
		{
			return;
		}
		foreach(Move move in moveList)
		{
			if(move.selectIndex == playerKingPos)
			{
				move.value += 1500;
				Debug.Log("[Attack King on End-Line]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);
			}
		}
	}

	void evalEscapeKing(List<Move> moveList,int[] hazardMap)
	{
		// Runs only when the threat on the leader's own square reaches its hp.
		if(leader.hp > hazardMap[leader.battlePosId])
		{
			return ;
		}

		List<Move> kingMoveList = new List<Move>();
		foreach(Move move in moveList)
		{
			if(move.selectChara == leader)
			{
				kingMoveList.Add(move);
			}
		}

		foreach(Move move in kingMoveList)
		{
			// Destinations whose threat still reaches the leader's hp are ignored. An occupied
			// square counts only if the leader can kill the occupant (hp at or below its attack),
			// which adds 100 on top of the 1400.
			if( leader.hp <= hazardMap[move.selectIndex])
			{
				continue;
			}
			BattleChara target = battleController.getCardData(move.selectIndex);
			if(target != null)
			{
				if(target.hp <= leader.attack)
				{
					Debug.Log("[Escape And Kill]");
					move.value += 100;
				}
				else
				{
					continue;
				}
			}
			move.value += 1400;
			Debug.Log("[Escape King]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);
		}
	}

	/// <summary>
	/// Rewards leader moves that start a path through the remaining rows to row 3 whose accumulated
	/// threat stays below the leader's hp.
	/// </summary>
	void evalCanAchieveKing(List<Move> moveList,int[] hazardMap)
	{
		int myKingPos = leader.battlePosId;
		int playerKingPos = battleController.playerDeck.leader.battlePosId;

		// pos is the leader's row.
		int pos = myKingPos/3;
		// With more than two own characters alive, the leader only tries this from row 2 onward.
		if(aliveList.Count > 2 && pos < 2)
		{
			return ;
		}

		// Also skipped while the leader's row is below 3 minus the player king's row; a player
		// king in row 1, for instance, requires row 2 or higher.
		if(pos < 3 - (playerKingPos/3))
		{
			return ;
		}

		List<Move> kingMoveList = new List<Move>();

		foreach(Move move in moveList)
		{
			if(move.selectChara == leader)
			{
				if(move.selectIndex > myKingPos + 1)
				{
					kingMoveList.Add(move);
				}
			}
		}

		// tree[h] holds, per column of row h, 0 for blocked, 1 for empty and 2 for a player
		// character the leader can kill.
		List<int>[] tree = new List<int>[4];

		List<int> ret = new List<int>();
		ret.Add(0);
		ret.Add(0);
		ret.Add(0);
		// Row pos+1 is filled from the leader's own moves; a column it cannot enter, or whose
		// occupant it cannot kill, stays 0.
		for(int i=0;i<kingMoveList.Count;++i)
		{
			BattleChara chara = battleController.getCardData(kingMoveList[i].selectIndex);
			if(chara == null)
			{
				ret[kingMoveList[i].selectIndex % 3] = 1;
				continue;
			}
			if(chara.hp <= leader.attack)
			{
				ret[kingMoveList[i].selectIndex % 3] = 2;
				continue;
			}
		}
		if(ret[0] + ret[1] + ret[2] == 0)
		{
			return;
		}
		tree[pos+1] = ret;

		for(int currentH = pos + 2;currentH<tree.Length;++currentH)
		{
			List<int> posList = new List<int>();
			for(int currentW = 0;currentW<3;++currentW)
			{
				int currentPos = currentH*3 + currentW;
				BattleChara target = battleController.getCardData(currentPos);

				// A square counts only if one of the up to three neighbouring columns in the
				// previous row is open.
				if(checkPrev(tree[currentH-1],currentW) == false)
				{
					posList.Add(0);
					continue;
				}

				if(target == null)
				{
					posList.Add(1);
					continue;
				}
				if(target.isPlayer)
				{
					if(target.hp <= leader.attack)
					{
						posList.Add(2);
					}
					else
					{
						posList.Add(0);
					}
					continue;
				}

				posList.Add(0);
			}
			// A row with no open square means no path exists, so nothing is scored.
			if(posList[0] + posList[1] + posList[2] == 0)
			{
				return;
			}
			tree[currentH] = posList;
		}

		for(int i = 0;i < 3;++i)
		{
			if(tree[(pos + 1)][i] == 0)
			{
				continue;
			}
			// Least total threat along any open path from this entry square to row 3, compared
			// against the leader's hp.
			int value = getSmallDamage(hazardMap,tree,(pos + 1),i);
			if(leader.hp <= value)
			{
				continue;
			}
			int entryPoint = (pos + 1)*3 + i;
			foreach(Move move in kingMoveList)
			{
				if(move.selectIndex != entryPoint)
				{
					continue;
				}
				// An entry square with no threat at all gets an extra 100 on top of the 400.
				if(hazardMap[move.selectIndex] == 0)
				{
					move.value += 100;
				}
				move.value += 400;
				Debug.Log("[Entry End-Line]" + move.selectChara.battlePosId + " -> " + move.selectIndex + " : " + move.value);
			}
		}
	}

	/// <summary>
	/// True if the row has a nonzero entry at target-1, target or target+1, skipping columns
	/// outside 0 to 2.
	/// </summary>
	bool checkPrev(List<int> list,int target)
	{
		for(int i=-1;i<2;++i)
		{
			int pos = target + i;
			if(pos < 0 || pos > 2)
			{
				continue;
			}
			if(list[pos] != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Recursively returns the smallest threat summed over a path from (startH, startW) up to row
	/// 3, moving at most one column per row. Capturing a piece (value 2) switches to getAchieveMap,
	/// so the captured piece no longer adds threat later. For example, threat 2 here and reachable
	/// row-3 squares with threats 3 and 1 give 2 + 1 = 3. With no open next square, the result is
	/// this square's threat plus leader.hp, which fails the hp check.
	/// </summary>
	int getSmallDamage(int[] hazardMap,List<int>[] root,int startH,int startW)
	{
		int pos = startH*3 + startW;
		if(startH >= 3)
		{
			return hazardMap[pos];
		}
		int smallValue = leader.hp;
		int[] nextMap;
		if(root[startH][startW] == 2)
		{
			nextMap = getAchieveMap(pos);
		}
		else
		{
			nextMap = hazardMap;
		}
		for(int i = -1;i < 2;++i)
		{
			int nextW = startW + i;
			if(nextW < 0 || nextW > 2)
			{
				continue;
			}
			if(root[startH+1][nextW] == 0)
			{
				continue;
			}
			int value = getSmallDamage(nextMap,root,startH+1,nextW);
			if(smallValue > value)
			{
				smallValue = value;
			}
		}
		return hazardMap[pos] + smallValue;
	}


	/// <summary>
	/// For each of the 12 squares, takes the highest attack among player characters that can move
	/// there, leaving out the one on destroyIndex. The default 12 matches no square, so no
	/// character is left out.
	/// </summary>
	int[] getAchieveMap(int destroyIndex = 12)
	{
		int[] map = new int[12];
		foreach(BattleChara batteChara in battleController.playerDeck.aliveList)
		{
			if(batteChara.battlePosId == destroyIndex)
			{
				continue;
			}
			List<int> canMoveIndexs = batteChara.getCanMoveIndexsWithoutMyChara();
			for(int i=0;i<canMoveIndexs.Count;++i)
			{
				int index = canMoveIndexs[i];
				if(map[index] < batteChara.attack)
				{
					map[index] = batteChara.attack;
				}
			}
		}

		return map;
	}
}
