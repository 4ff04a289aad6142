/*
 * Plain record of an area schedule: ids, schedule type and week_day as ints, with its four time
 * fields held as unparsed strings.
 */
using UnityEngine;

public class DbAreaScheduleData 
{
    public int     area_schedule_id;
    public int     world_id;
    public int     area_id;
    public int     start_stage_id;
    public int     schedule_type;
    public int     week_day;
    public string  start_time;
    public string  end_time;
    public string  start_at;
    public string  end_at;
}
