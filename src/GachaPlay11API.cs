/*
 * Plays the gacha chosen by gachaId with a GET whose last path segment is 11, and applies the
 * outcome. callbackSuccess is registered in Awake. It turns GACHA_ID_TIMEOUT into a call to
 * gachaTimeoutCallback and a SUCCESS state, and it stops on other rejected results. Otherwise it
 * hands the reply to onPostSuccess, then applies the server time, the user record, the card list
 * and the card book list to ServerData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using UnityEngine;


public class GachaPlay11API : BaseAPI
{
    //============================================================
    // const
    //------------------------------------------------------------
    static readonly string END_POINT = "/gacha";

    //============================================================
    // field
    //------------------------------------------------------------
    protected System.Int32  m_GachaId = new System.Int32();
    protected System.Action<GachaPlay11API.Response> m_OnPostSuccess;
    protected System.Action m_GachaTimeoutCallback;

    //============================================================
    // get accessor.
    //------------------------------------------------------------
    public System.Int32  gachaId
    {
    get { return m_GachaId; }
    set { m_GachaId = value; }
    }
    public System.Action<GachaPlay11API.Response> onPostSuccess
    {
    get { return m_OnPostSuccess; }
    set { m_OnPostSuccess = value; }
    }
    public System.Action gachaTimeoutCallback
    {
    get { return m_GachaTimeoutCallback; }
    set { m_GachaTimeoutCallback = value; }
    }

    //============================================================
    // message.
    //------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        onSuccess = callbackSuccess;
    }

    protected override IEnumerator requestImpl()
    {
        // The path is END_POINT, gachaId and the literal 11: gachaId 5 gives "/gacha/5/11". A
        // gachaId never set stays 0 and gives "/gacha/0/11".
        yield return StartCoroutine(requestGET(BaseAPI.makeURL(GachaPlay11API.END_POINT + "/" + gachaId + "/" + 11), BaseAPI.requestHeader));
    }

    private IEnumerator callbackSuccess(WWW www)
    {
        // 変換.
        var packer = new ObjectPacker();
        var data = packer.Unpack<GachaPlay11API.Response>(www.bytes);

        // ガチャのレスポンスが時間切れの場合はローカルガチャデータを再取得する
        if (data.result == WebAPIErrorCode.GACHA_ID_TIMEOUT)
        {
            // On a timed-out gacha id no local data is changed. The optional callback is the only
            // reaction, and the request still ends as SUCCESS, so onPostSuccess is never reached.
            if (gachaTimeoutCallback != null) gachaTimeoutCallback();
            state = BaseAPI.State.SUCCESS;
            yield break;
        }

        // 正しい結果以外では中断する.
        if (invalidSuccessCode(data.result))
        {
            yield break;
        }

        // 成功.
        if (this.onPostSuccess != null)
        {
            // The listener runs before ServerData is updated. It is the only place chara_Ids and
            // effect_id reach, since this handler stores neither.
            this.onPostSuccess(data);
        }

        // データ格納.
        calvonor.SingletonMono<TimeManager>.instance.now = DateTime.Parse(data.server_at);

        // ローカルデータ.
        ServerData localData = calvonor.SingletonMono<ServerData>.instance;

        // 共通項.
        localData.userData.applyDbData(data.user);
        localData.userCardData.applyDbData(data.cards);
        localData.userCardBookData.applyDbData(data.card_books);

        // SUCCESS is set only after all three holders have taken their arrays through applyDbData.
        state = BaseAPI.State.SUCCESS;
    }

    public class Response : BaseAPI.ResponseBase
    {
        public DbUserData user = null;
        public DbCardData[] cards = null;
        public DbCardBookData[] card_books = null;
        public int[] chara_Ids = null;
        public int effect_id = 0;
    }
}
