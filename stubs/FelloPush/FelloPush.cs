// Stand-in for the FelloPush push-notification SDK's component: a device with no push server; it keeps the local notifications it is given and the enabled flag, and has no stored messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FelloPush : MonoBehaviour
{
	/// <summary>A local notification waiting to be shown.</summary>
	public class LocalNotification
	{
		public string message;
		public DateTime date;
		public string label;
	}

	readonly Dictionary<string, LocalNotification> m_Scheduled = new Dictionary<string, LocalNotification>();
	readonly List<string> m_Cancelled = new List<string>();
	readonly List<Message> m_Messages = new List<Message>();

	/// <summary>Whether notifications may be shown; on until the game says otherwise.</summary>
	public bool notificationsEnabled { get; private set; } = true;

	/// <summary>The notifications still scheduled, by label.</summary>
	public IReadOnlyDictionary<string, LocalNotification> scheduledNotifications { get { return m_Scheduled; } }

	/// <summary>The labels cancelled so far, in order.</summary>
	public IReadOnlyList<string> cancelledNotifications { get { return m_Cancelled; } }

	public void SetNotificationsEnabled(bool enabled)
	{
		notificationsEnabled = enabled;
	}

	/// <summary>Scheduling again under a label replaces that label's notification.</summary>
	public void ScheduleLocalNotification(string message, DateTime date, string label)
	{
		m_Scheduled[label] = new LocalNotification { message = message, date = date, label = label };
	}

	public void CancelLocalNotification(string label)
	{
		m_Scheduled.Remove(label);
		m_Cancelled.Add(label);
	}

	/// <summary>
	/// Asks the push server for new messages. There is no server here, so the stored messages
	/// stay as they are and no update is reported.
	/// </summary>
	public void UpdateMessages()
	{
	}

	public List<Message> GetStoredMessages()
	{
		return new List<Message>(m_Messages);
	}

	/// <summary>The stored message with this id, or null.</summary>
	public Message GetMessage(string messageId)
	{
		return m_Messages.FirstOrDefault(m => m.message_id == messageId);
	}

	public int GetUnreadMessageCount()
	{
		return m_Messages.Count(m => m.read != 1);
	}

	public void MarkMessagesRead(List<string> messageIds)
	{
		foreach (Message m in m_Messages)
		{
			if (messageIds.Contains(m.message_id))
			{
				m.read = 1;
			}
		}
	}
}
