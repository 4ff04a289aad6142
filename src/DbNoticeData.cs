/*
 * Plain record of one notice with its opened flag; received_at is a string.
 */
using UnityEngine;

public class DbNoticeData 
{
    public string notice_id;
    public int notice_entity_id;
    public bool is_opened;
    public string received_at;
}
