/*
 * Holds one deck: its id, the leader's slot index, a name, and an array of card unique ids where a
 * null or empty string marks an empty slot. Card details are resolved on demand through the
 * server's user card data, so cost and leader lookups reflect that store at call time.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DeckData
{
    public int deckId;
    public int deckLeader;
    public string deckName;
    public string[] uniqueId;

    // Constructors
    public DeckData()
    {}

    public DeckData(DbDeckData data)
    {
        this.applyDbData(data);
    }

    /// 現在のコストを返す
    public int totalCost
    {
        get{
            int cost = 0;
            for(int i = 0; i < this.uniqueId.Length; i++)
            {
                // Empty slots add nothing, e.g. cards of cost 3 and 5 plus one empty slot total 8.
                if( this.isNotSetCard(i) ) continue; // nullはスルー
				CardData cardData = this.getCardData(i);
                cost += cardData.param.cost;
            }
            return cost;
        }
    }



    /// index番目のカードを返す
    public CardData getCardData(int index)
    {
        try
        {
			return ServerData.instance.userCardData.find(uniqueId[index]);
        }
        catch(System.IndexOutOfRangeException e)
        {
            // An out-of-range index is rethrown as a UnityException carrying the index.
            throw new UnityException(e.ToString() + " index > " + index);
        }
    }

    /// index番目が設定済みか調べる
    public bool isNotSetCard(int index)
    {
        try
        {
            return String.IsNullOrEmpty(this.uniqueId[index]);
        }
        catch (System.IndexOutOfRangeException e)
        {
            throw new UnityException(e.ToString() + " index > " + index);
        }
    }
    
    /// 空のデッキかチェック
    public bool checkEmpty()
    {
		for (int i = 0; i < this.uniqueId.Length; i ++) {
			if (!String.IsNullOrEmpty (this.uniqueId [i])) {
				return false;
			}
		}
		return true;
    }

    /// リーダーのカードを返す
    public CardData getLeaderCardData()
    {
        // The leader is stored as a slot index into uniqueId, not as a card id.
        return getCardData( this.deckLeader );
    }

    /// カード編成を解除
    public void detachCard(int index)
    {
        uniqueId[index] = null;
    }

	/// カード編成を設定
	public void atachCard(string uniqueId, int index)
	{
		this.uniqueId[index] = uniqueId;
	}

    /// DBデータを適用させる
    public void applyDbData(DbDeckData data)
    {
        this.deckId = data.deck_id;
        this.deckLeader = data.leader_index;
        this.deckName = data.name;

        // The array is always DECK_CARD_MAX long; data.cards must have at least that many entries
        // or the copy throws.
        this.uniqueId = new string[GlobalDefine.DECK_CARD_MAX];
        for(int i = 0; i < this.uniqueId.Length; i++){
            this.uniqueId[i] = data.cards[i];
        }
    }


	/// 指定ユニークIDを探す
	public bool isExist( string uniqueId )
	{
		for( int i = 0; i < this.uniqueId.Length; ++i )
		{
			if( this.uniqueId[ i ] == uniqueId )
			{
				return true;
			}
		}
		return false;
	}

    /// データベースに書き込むのに適した形に変換
    public DbDeckData getDbDeck()
    {
        DbDeckData dbDeck = new DbDeckData();
        // The array is shared, not copied, so later attach or detach calls also change the
        // returned record.
        dbDeck.cards = this.uniqueId;
        dbDeck.deck_id = this.deckId;
        dbDeck.leader_index = this.deckLeader;
        dbDeck.name = this.deckName;
        return dbDeck;
    }
}
