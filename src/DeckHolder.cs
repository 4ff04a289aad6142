/*
 * Keeps the user's decks in a list, finds them by deck id, and converts them back to database
 * records.
 */
using UnityEngine;
using System.Collections.Generic;
using calvonor;

public class DeckHolder
{
    public List<DeckData> deckList;

    public DeckHolder()
    {
		deckList = new List<DeckData> (GlobalDefine.DECK_SLOT_CAP);
    }
    
    /// ローカルに保存された設定でインスタンスを作成
    public DeckHolder(DbDeckData[] data)
    {
        deckList = new List<DeckData>();
        for(int i = 0; i < data.Length; i++){
            deckList.Add( new DeckData(data[i]) );
        }
    }

    /// 指定の番号のデータを得る
    public DeckData getDeckData(int deckId)
    {
        foreach( var v in deckList ){
            if(deckId == v.deckId){
                return v;
            }
        }
        // A missing deck id throws rather than returning null.
        throw new UnityException("DeckData Not Found : DeckId > " + deckId );
    }


    /// 最後に使ったリーダーのカードを返す
    public CardData getLastUseLeaderCard()
    {
        DeckData deck = this.getLastUseDeck();
        return deck.getLeaderCardData();
    }

    /// 最後に使用したデッキを返す
    public DeckData getLastUseDeck()
    {
        int index = ServerData.instance.userData.lastUseDeckID;
        // The stored last-used id is used as a list position, not matched against deckId, so it
        // relies on the list order.
        return deckList[index];
    }



    /// 指定ユニークIDを探す
    public bool isExist( string uniqueId )
    {
        foreach( DeckData deck in deckList )
        {
            if( deck.isExist(uniqueId) ) return true;
        }
        return false;
    }

    /// DBデータを適用する
    public void applyDbDeckData(DbDeckData[] data)
    {
        // Only decks already in the list are updated; records with an unknown deck_id are ignored.
        foreach(DbDeckData db in data)
        {
            foreach( DeckData d in deckList )
            {
                if( d.deckId == db.deck_id ){
                    d.applyDbData(db);
                }
            }
        }
    }

	/// データを返す
	public DbDeckData[] getDbDeckData()
	{
		// One record per deck, in list order.
		DbDeckData[] tmp = new DbDeckData[ deckList.Count ];

		for ( int i = 0; i < deckList.Count; i++ )
		{
			tmp[ i ] = deckList[ i ].getDbDeck();
		}

		return tmp;
	}

}
