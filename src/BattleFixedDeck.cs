/*
 * Plain data for a fixed deck and its cards. The controller's loaders read cardList and each
 * card's cardEntity, skipping null entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleFixedDeck
{
	public string playerName;
	public int    playerLv;
  
	public string deckName;
	public int leaderIndex;
	public BattleFixedCard leaderCard;
	public List<BattleFixedCard> cardList;
	
	public BattleFixedDeck()
	{
		
	}
}

public class BattleFixedCard
{
	public CardData cardEntity;
	public int skillUseCount;
	
	public BattleFixedCard()
	{
		
	}
}
