using System;

/// <summary>
/// エリアスケジュールデータ: one DbAreaScheduleData with its times as DateTime.
/// scheduleType is a GlobalDefine.ScheduleType: EVENT opens from startAt to endAt; WEEKLY on
/// weekDay (DayOfWeek, Sunday 0) and DAILY every day, from startTime to endTime of that day.
/// </summary>
public class AreaScheduleData
{
	public int areaAcheduleId;
	public int worldId;
	public int areaId;
	public int startStageId;
	public int scheduleType;
	public int weekDay;
	public DateTime startAt;
	public DateTime endAt;
	string m_StartTime;
	string m_EndTime;

	/// 本日の開始時刻
	public DateTime startTime
	{
		get { return timeOfToday(m_StartTime); }
	}

	/// 本日の終了時刻
	public DateTime endTime
	{
		get { return timeOfToday(m_EndTime); }
	}

	public AreaScheduleData(DbAreaScheduleData data)
	{
		areaAcheduleId = data.area_schedule_id;
		worldId = data.world_id;
		areaId = data.area_id;
		startStageId = data.start_stage_id;
		scheduleType = data.schedule_type;
		weekDay = data.week_day;
		startAt = parseDate(data.start_at);
		endAt = parseDate(data.end_at);
		m_StartTime = data.start_time;
		m_EndTime = data.end_time;
	}

	/// <summary>
	/// Whether the area is open at that time, by the same rules as BattleMapConfirmSally's check.
	/// </summary>
	public bool isOpen(DateTime now)
	{
		switch ((GlobalDefine.ScheduleType)scheduleType)
		{
		case GlobalDefine.ScheduleType.EVENT:
			return startAt <= now && now <= endAt;
		case GlobalDefine.ScheduleType.WEEKLY:
			return weekDay == (int)now.DayOfWeek && startTime <= now && now <= endTime;
		case GlobalDefine.ScheduleType.DAILY:
			return startTime <= now && now <= endTime;
		}
		return false;
	}

	static DateTime parseDate(string value)
	{
		return string.IsNullOrEmpty(value) ? DateTime.MinValue : DateTime.Parse(value);
	}

	/// <summary>
	/// A time of day ("10:00:00") on the game clock's date; a full date is taken as it is.
	/// </summary>
	static DateTime timeOfToday(string value)
	{
		TimeSpan time;
		if (!string.IsNullOrEmpty(value) && TimeSpan.TryParse(value, out time))
		{
			return calvonor.SingletonMono<TimeManager>.instance.now.Date + time;
		}
		return parseDate(value);
	}
}
