/*
 * Plays the gacha chosen by gachaId with a GET whose last path segment is 12, and applies the
 * outcome. callbackSuccess is registered in Awake. It turns GACHA_ID_TIMEOUT into a call to
 * gachaTimeoutCallback and a SUCCESS state, and it stops on other rejected results. Otherwise it
 * hands the reply to onPostSuccess, then applies the server time, the user record and the seeds
 * array to ServerData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using UnityEngine;


public class GachaPlay11SeedAPI : BaseAPI
{
    //============================================================
    // const
    //------------------------------------------------------------
    static readonly string END_POINT = "/gacha";

    //============================================================
    // field
    //------------------------------------------------------------
    protected System.Int32 m_GachaId = new System.Int32();
    protected System.Action<GachaPlay11SeedAPI.Response> m_OnPostSuccess;
    protected System.Action m_GachaTimeoutCallback;

    //============================================================
    // get accessor.
    //------------------------------------------------------------
    public System.Int32 gachaId
    {
        get { return m_GachaId; }
        set { m_GachaId = value; }
    }
    public System.Action<GachaPlay11SeedAPI.Response> onPostSuccess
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
        // The path ends in the literal 12: gachaId 5 gives "/gacha/5/12", and an unset gachaId of
        // 0 gives "/gacha/0/12".
        yield return StartCoroutine(requestGET(BaseAPI.makeURL(GachaPlay11SeedAPI.END_POINT + "/" + gachaId + "/" + 12), BaseAPI.requestHeader));
    }

    private IEnumerator callbackSuccess(WWW www)
    {
        // 変換.
        var packer = new ObjectPacker();
        var data = packer.Unpack<GachaPlay11SeedAPI.Response>(www.bytes);

        // ガチャのレスポンスが時間切れの場合はローカルガチャデータを再取得する
        if (data.result == WebAPIErrorCode.GACHA_ID_TIMEOUT)
        {
            // A timed-out gacha id changes no local data. Only the optional callback runs, and
            // state becomes SUCCESS without reaching onPostSuccess.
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
            // Runs before ServerData is touched. chara_Ids and effect_id reach callers only here,
            // because this handler never stores them.
            this.onPostSuccess(data);
        }

        // データ格納.
        calvonor.SingletonMono<TimeManager>.instance.now = DateTime.Parse(data.server_at);

        // ローカルデータ.
        ServerData localData = calvonor.SingletonMono<ServerData>.instance;

        // 共通項.
        localData.userData.applyDbData(data.user);

        // 種.
        localData.userSeedData.applyDbData(data.seeds);

        // Unlike the card variant, no card or card book holder is updated; only the user record
        // and the seed holder take data from this reply.
        state = BaseAPI.State.SUCCESS;
    }

    public class Response : BaseAPI.ResponseBase
    {
        public DbUserData user = null;
        public DbSeedData[] seeds = null;
        public int[] chara_Ids = null;
        public int effect_id = 0;
    }
}
