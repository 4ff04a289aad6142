/*
 * Holds one notice's received time, text, id and open flag.
 */
using UnityEngine;
using calvonor;

[System.Serializable]
public class NoticeData
{
    public System.DateTime receiveAt;
    public string title;
    public string explain;
    public string uniqueId;
    public bool isOpen;
    public int entityId;

    // Constructors
    public NoticeData(){}

    /// ローカルDBから復元
    public void applyDbData(DbNoticeData data)
    {
        // The received time is optional; title, text and entity id are not touched by this method.
        if(data.received_at != null)
        {
            this.receiveAt = System.DateTime.Parse( data.received_at );
        }
        this.uniqueId = data.notice_id;
        this.isOpen = data.is_opened;
    }
}
