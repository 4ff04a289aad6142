/*
 * Plain record of a notice entity's id, title and body text.
 */
using UnityEngine;

public class DbNoticeEntityData
{
    public int notice_entity_id;
    public string title;
    public string body;            // 本文
}
