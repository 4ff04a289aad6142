/*
 * Requests a set of server values with a GET to the top endpoint and copies them into the shared
 * ServerData singleton. Awake registers callbackSuccess and sets m_IsRetry. The handler stops on
 * any result that invalidSuccessCode rejects. Otherwise it calls onPostSuccess, sets the client
 * clock from server_at, and overwrites the serial and invite flags, the invitee status and count,
 * the present box, the notices, the card slot limit and the maximum user level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using UnityEngine;


/// <summary>
/// etc/top
/// </summary>
public class EtcTopAPI : BaseAPI
{
    //============================================================
    // const
    //------------------------------------------------------------
    static readonly string END_POINT = "/etc/top";

    //============================================================
    // field
    //------------------------------------------------------------
    protected System.Action<EtcTopAPI.Response> m_OnPostSuccess;

    //============================================================
    // get accessor.
    //------------------------------------------------------------
    public System.Action<EtcTopAPI.Response> onPostSuccess
    {
    get { return m_OnPostSuccess; }
    set { m_OnPostSuccess = value; }
    }

    //============================================================
    // message.
    //------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        onSuccess = callbackSuccess;
        // Among the API classes in these files, only this one sets m_IsRetry; what it changes is
        // decided in BaseAPI.
        m_IsRetry = true;
    }

    protected override IEnumerator requestImpl()
    {
        // Only the common request header is sent, with no body and, unlike the POST endpoints, no
        // trailing slash on the URL.
        yield return StartCoroutine(requestGET(BaseAPI.makeURL(EtcTopAPI.END_POINT), BaseAPI.requestHeader));
    }

    private IEnumerator callbackSuccess(WWW www)
    {
        // 変換.
        var packer = new ObjectPacker();
        var data   = packer.Unpack<EtcTopAPI.Response>(www.bytes);

        // 正しい結果以外では中断する.
        if (invalidSuccessCode(data.result))
        {
            // There are no special result codes here, so every rejected result ends the coroutine
            // without setting state.
            yield break;
        }

        // 成功.
        if (this.onPostSuccess != null)
        {
            this.onPostSuccess(data);
        }

        // データ格納.
        calvonor.SingletonMono<TimeManager>.instance.now = DateTime.Parse(data.server_at);

        // ローカルデータ.
        var localData = calvonor.SingletonMono<ServerData>.instance;

        localData.configData.isEnableSerial      = data.is_enable_serial;
        localData.configData.isEnableInvite      = data.is_enable_invite;
        localData.inviteData.isInvitee           = data.is_invitee;
        localData.inviteData.invitedCount        = data.invited_count;
        localData.presentBox                     = new PresentBox(data.presents);
        // Notices are rebuilt from two arrays: NoticeHolder receives the notice entities first and
        // the notice rows second.
        localData.noticeData                     = new NoticeHolder(data.notice_entities, data.notices);
        localData.configData.limitCardSlot       = data.limit_card_slot;
        localData.configData.maxUserLv           = data.max_user_lv;

        Debug.Log(this + " [" + data.result + "] : " + data.is_enable_serial);

        state = BaseAPI.State.SUCCESS;
    }

    public class Response : BaseAPI.ResponseBase
    {
        public DbPresentData[] presents = null;
        public DbNoticeData[] notices = null;
        public DbNoticeEntityData[] notice_entities = null;
        public bool is_enable_serial = false;
        public bool is_enable_invite = false;
        public bool is_invitee = false;
        public int invited_count = 0;
        public int limit_card_slot = 0;
        /// <summary>
        /// Numeric fields default to 0 and arrays to null; those defaults are what gets stored if
        /// the unpacked reply leaves them unchanged.
        /// </summary>
        public int max_user_lv = 0;
    }
}
