/*
 * Holds character message rows, each with greeting strings. getGreetMessage finds the row by
 * message ID and then indexes its HOME_GREET array directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクター会話データ
/// </summary>
public class FixedMessageCharaData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Param
	{
        public int			messageId  = 0;			//メッセージID
		public string[]		HOME_GREET;	    //挨拶

	}
	public List<Param>		param		= new List<Param>();

	////////////////////////////////////////
	//	操作

    /// <summary>
    /// メッセージIdからエンティティ探す
    /// </summary>
    public FixedMessageCharaData.Param findFromMessageId( int i_MessageId )
    {
        foreach( FixedMessageCharaData.Param filter in param )
        {
            if( i_MessageId == filter.messageId )
            {
                return filter;
            }
        }
        throw new UnityException("Can't find messageCharaData entity from messageId : " +i_MessageId);
    }

    //挨拶メッセージ取得
    public string getGreetMessage( int i_MessageId, int i_GreetId )
    {
        string[] greetMessage =findFromMessageId(i_MessageId).HOME_GREET;
        // i_GreetId is a zero-based index into HOME_GREET; an out-of-range value throws, and an
        // unknown message ID has already thrown in findFromMessageId.
        return greetMessage[i_GreetId];
    }

}
