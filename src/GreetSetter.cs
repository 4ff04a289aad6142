/*
 * Sets a label to the first deck leader's greeting for the current time of day. setUp caches the
 * label, takes the time from the shared time manager and loads the message. checkTime turns the
 * hour into a bucket index, and the index and the leader's message id pick the greeting.
 */
using System;
using System.Collections;
using UnityEngine;

public class GreetSetter : MonoBehaviour
{
	private DateTime m_DateTime;

	private UILabel m_GreetLabel;

	public IEnumerator setUp()
	{
		if (this.m_GreetLabel == null)
		{
			this.m_GreetLabel = base.GetComponent<UILabel>();
		}
		this.m_DateTime = calvonor.SingletonMono<TimeManager>.instance.now;
		this.messageLoad();
		yield break;
	}

	private void messageLoad()
	{
		int messageId = calvonor.SingletonMono<ServerData>.instance.userDeckData.deckList[0].getLeaderCardData().param.messageId;
		string text = calvonor.SingletonMono<FixedData>.instance.messageCharaData.getGreetMessage(messageId, this.checkTime());
		this.m_GreetLabel.text = text;
	}

	/// <summary>
	/// Buckets: exactly 00:00 gives 0, 00:01 to 02:59 gives 1, 03 and 04 give 2, 05 gives 3, 06 to
	/// 08 give 4, 09 and 10 give 5, 11 to 14 give 6, 15 to 17 give 7, 18 and 19 give 8, 20 and 21
	/// give 9, and 22 or later gives 10.
	/// </summary>
	private int checkTime()
	{
		int hour = this.m_DateTime.Hour;
		int minute = this.m_DateTime.Minute;
		int result = 0;
		if (hour == 0 && minute == 0)
		{
			result = 0;
		}
		else if (hour >= 0 && hour < 3)
		{
			result = 1;
		}
		else if (hour >= 3 && hour < 5)
		{
			result = 2;
		}
		else if (hour == 5)
		{
			result = 3;
		}
		else if (hour >= 6 && hour < 9)
		{
			result = 4;
		}
		else if (hour >= 9 && hour < 11)
		{
			result = 5;
		}
		else if (hour >= 11 && hour < 15)
		{
			result = 6;
		}
		else if (hour >= 15 && hour < 18)
		{
			result = 7;
		}
		else if (hour >= 18 && hour < 20)
		{
			result = 8;
		}
		else if (hour >= 20 && hour < 22)
		{
			result = 9;
		}
		else if (hour >= 22)
		{
			result = 10;
		}
		return result;
	}
}
