using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's notices: each server row joined with the title and body of its entity.
/// </summary>
[System.Serializable]
public class NoticeHolder
{
    public List<NoticeData> infoData;

    // Constructors
    public NoticeHolder()
    {
        this.infoData = new List<NoticeData>();
    }

    /// ローカルDBから復元
    public NoticeHolder(DbNoticeEntityData[] entities, DbNoticeData[] notices)
    {
        this.infoData = new List<NoticeData>();
        foreach( DbNoticeData data in notices ){
            NoticeData notice = new NoticeData();
            notice.applyDbData(data);
            notice.entityId = data.notice_entity_id;
            // A row whose entity was not sent keeps an empty title and body.
            foreach( DbNoticeEntityData entity in entities ){
                if( entity.notice_entity_id == data.notice_entity_id ){
                    notice.title = entity.title;
                    notice.explain = entity.body;
                    break;
                }
            }
            infoData.Add( notice );
        }
    }

    /// 未読数
    public int unReadNum
    {
        get
        {
            int count = 0;
            foreach( NoticeData notice in infoData ){
                if( !notice.isOpen ) count++;
            }
            return count;
        }
    }

    /// お知らせIDをもとにNoticeDataを探す
    public NoticeData find(string noticeId)
    {
        for(int i = 0; i < this.infoData.Count; i++)
        {
            if(this.infoData[i].uniqueId == noticeId) return this.infoData[i];
        }
        return null;
    }
}
