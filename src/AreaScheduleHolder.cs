/*
 * Wraps the server's area schedule rows as AreaScheduleData and answers two queries: the first
 * schedule found for an area, and which areas are open at the game clock's current time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// エリアスケジュールデータリスト (QuestTopAPI's area_schedules)
/// </summary>
public class AreaScheduleHolder
{
	List<AreaScheduleData> m_List;

	public List<AreaScheduleData> list
	{
		get { return m_List; }
	}

	/// コンストラクタ
	public AreaScheduleHolder()
	{
		m_List = new List<AreaScheduleData>();
	}

	/// コンストラクタ
	public AreaScheduleHolder(DbAreaScheduleData[] datas)
	{
		m_List = new List<AreaScheduleData>();
		// A null array leaves the list empty instead of failing.
		if (datas == null)
		{
			return;
		}
		foreach (DbAreaScheduleData data in datas)
		{
			m_List.Add(new AreaScheduleData(data));
		}
	}

	/// 指定エリアのスケジュールを取得 (null when the area has none)
	public AreaScheduleData findAreaScheduleDataFromAreaId(int i_AreaId)
	{
		for (int i = 0; i < m_List.Count; i++)
		{
			if (m_List[i].areaId == i_AreaId)
			{
				return m_List[i];
			}
		}
		return null;
	}

	/// 現在開催中のエリアIDリスト
	public List<int> findOpenAreaIdList()
	{
		DateTime now = calvonor.SingletonMono<TimeManager>.instance.now;
		List<int> result = new List<int>();
		for (int i = 0; i < m_List.Count; i++)
		{
			// An area with several open schedules, such as a weekly and a daily one, is listed
			// only once.
			if (m_List[i].isOpen(now) && !result.Contains(m_List[i].areaId))
			{
				result.Add(m_List[i].areaId);
			}
		}
		return result;
	}
}
