/*
 * Sends an invitation code to the server and applies the reply. requestImpl packs requestData with
 * MsgPack and POSTs it to the invite endpoint. Awake registers callbackSuccess as the BaseAPI
 * success handler. Three known refusal codes show a small OK dialog and still end in SUCCESS, and
 * any other unacceptable result stops early. An accepted reply goes to onPostSuccess, and then the
 * server time and the received present are stored in the shared singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using UnityEngine;


/// <summary>
/// etc/invite.
/// </summary>
public class EtcInviteAPI : BaseAPI
{
    //============================================================
    // const
    //------------------------------------------------------------
    static readonly string END_POINT = "/etc/invite";

    //============================================================
    // field
    //------------------------------------------------------------
    private EtcInviteAPI.Request m_RequestData;
    /// <summary>
    /// Optional listener for an accepted reply. It runs before TimeManager and the present box are
    /// updated, so it still sees the earlier local data.
    /// </summary>
    protected System.Action<EtcInviteAPI.Response> m_OnPostSuccess;

    //============================================================
    // get accessor.
    //------------------------------------------------------------
    public EtcInviteAPI.Request requestData
    {
    get { return m_RequestData; }
    set { m_RequestData = value; }
    }
    public System.Action<EtcInviteAPI.Response> onPostSuccess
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
    }

    protected override IEnumerator requestImpl()
    {
        // Post.
        var packer   = new ObjectPacker();
        // The whole requestData object, whose only field is code, is packed as the POST body. If
        // it was never assigned, a null value is packed.
        var postData = packer.Pack(requestData);
        yield return StartCoroutine(requestPOST(BaseAPI.makeURL(EtcInviteAPI.END_POINT + "/"), postData, BaseAPI.requestHeader));
    }

    private IEnumerator callbackSuccess(WWW www)
    {
        // 変換.
        var packer = new ObjectPacker();
        var data   = packer.Unpack<EtcInviteAPI.Response>(www.bytes);

        // 無効な招待コード.
        if (data.result == WebAPIErrorCode.INVALID_INVITATION_CODE)
        {
            // Refusals like this one are shown to the player, and the request is still marked
            // SUCCESS. onPostSuccess and the local updates are skipped, but the call counts as
            // finished rather than failed.
            showDialog("MSG_INVALID_INVITATION_CODE");
            state = BaseAPI.State.SUCCESS;
            yield break;
        }

        // 既に招待済み.
        if (data.result == WebAPIErrorCode.ALREADY_INVITED)
        {
            showDialog("MSG_ALREADY_INVITED");
            state = BaseAPI.State.SUCCESS;
            yield break;
        }

        // 招待可能を超える招待をした.
        if (data.result == WebAPIErrorCode.INVITE_CAP_OVER)
        {
            showDialog("MSG_INVITE_CAP_OVER");
            state = BaseAPI.State.SUCCESS;
            yield break;
        }

        // 正しい結果以外では中断する.
        if (invalidSuccessCode(data.result))
        {
            // Every other result that invalidSuccessCode rejects ends the coroutine without
            // touching state.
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

        // 貰ったプレゼント.
        localData.presentBox.applyDbData(data.present);

        // By this line, DateTime.Parse has set the client clock from server_at. The single present
        // has also been handed to applyDbData on the existing present box, which is not rebuilt as
        // the serial and top calls do.
        Debug.Log(this + " [" + data.result + "]");

        state = BaseAPI.State.SUCCESS;
    }

    private void showDialog(string define)
    {
        var dialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;
        dialog.SetTextFromDefine(define);
        // The shared smallConfirm dialog is reused. EventDelegate.Set replaces the OK button's
        // handlers with HideDialog, so a handler left by an earlier use does not also fire.
        var eventDelegate = EventDelegate.Set(dialog.buttonOk.onClick, dialog.HideDialog);
        dialog.ShowDialogOk();
    }

    public class Request
    {
        public string code;
    }

    public class Response : BaseAPI.ResponseBase
    {
        public DbPresentData present = null;
        /// <summary>
        /// incentive is unpacked but not applied to local data here; callers can only read it
        /// through onPostSuccess.
        /// </summary>
        public HttpItemData incentive = null;
    }
}
