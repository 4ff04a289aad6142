/*
 * Redeems a serial code. requestImpl packs requestData, adds a "verifier" header built by
 * BaseAPI.calcVerifier from the headers and the code, and POSTs to the serial endpoint.
 * callbackSuccess is registered in Awake. It turns four refusal codes into an OK dialog while
 * still ending in SUCCESS, and it stops on other unacceptable results. On acceptance it shows the
 * present dialog and calls onPostSuccess, then refreshes the server time, the serial-enabled flag
 * and the whole present box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using UnityEngine;


/// <summary>
/// etc/serial
/// </summary>
public class EtcSerialAPI : BaseAPI
{
    //============================================================
    // const
    //------------------------------------------------------------
    static readonly string END_POINT = "/etc/serial";

    //============================================================
    // field
    //------------------------------------------------------------
    private EtcSerialAPI.Request m_RequestData;
    protected System.Action<EtcSerialAPI.Response> m_OnPostSuccess;

    //============================================================
    // get accessor.
    //------------------------------------------------------------
    public EtcSerialAPI.Request requestData
    {
    get { return m_RequestData; }
    set { m_RequestData = value; }
    }
    public System.Action<EtcSerialAPI.Response> onPostSuccess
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
        var postData = packer.Pack(requestData);

        var header        = BaseAPI.requestHeader;
        var hashList      = new List<object>();
        // requestData must be set before the request runs, because its code is read here as well
        // as packed. The hash list holds just that one value.
        hashList.Add(requestData.code);
        // The arguments are evaluated before Add, so the verifier is computed from the header
        // collection before it contains the verifier entry.
        header.Add("verifier", BaseAPI.calcVerifier(header, hashList));

        yield return StartCoroutine(requestPOST(BaseAPI.makeURL(EtcSerialAPI.END_POINT + "/"), postData, header));
    }

    private IEnumerator callbackSuccess(WWW www)
    {
        // 変換.
        var packer = new ObjectPacker();
        var data   = packer.Unpack<EtcSerialAPI.Response>(www.bytes);

        if (data.result == WebAPIErrorCode.SERIAL_NOT_FOUND)
        {
            showDialog("MSG_SERIAL_CODE_INVALID");
            state = BaseAPI.State.SUCCESS;
            // Not-found, already-acquired, out-of-stock and timeout each get their own message.
            // All four count as a finished request, so onPostSuccess and the local updates are
            // skipped.
            yield break;
        }
        if (data.result == WebAPIErrorCode.SERIAL_ACQUIRED)
        {
            showDialog("MSG_SERIAL_CODE_ACQUIRED");
            state = BaseAPI.State.SUCCESS;
            yield break;
        }
        if (data.result == WebAPIErrorCode.SERIAL_OUT_OF_STOCK)
        {
            showDialog("MSG_SERIAL_CODE_OUT_OF_STOCK");
            state = BaseAPI.State.SUCCESS;
            yield break;
        }
        if (data.result == WebAPIErrorCode.SERIAL_TIMEOUT)
        {
            showDialog("MSG_SERIAL_CODE_TIMEOUT");
            state = BaseAPI.State.SUCCESS;
            yield break;
        }

        // 正しい結果以外では中断する.
        if (invalidSuccessCode(data.result))
        {
            yield break;
        }

        // プレゼント受け取りダイアログ表示.
        showDialog("MSG_SERIAL_CODE_PRESENT");

        // 成功.
        if (this.onPostSuccess != null)
        {
            // The present dialog is already showing when this listener runs. The local data it
            // sees has not yet been refreshed from this reply.
            this.onPostSuccess(data);
        }

        // データ格納.
        calvonor.SingletonMono<TimeManager>.instance.now = DateTime.Parse(data.server_at);

        // ローカルデータ.
        var localData = calvonor.SingletonMono<ServerData>.instance;

        localData.configData.isEnableSerial = data.is_enable_serial;
        // The present box is rebuilt from the full presents array rather than merged, so the
        // server's list replaces what was held locally.
        localData.presentBox = new PresentBox(data.presents);

        Debug.Log(this + " [" + data.result + "] : " + data.is_enable_serial);

        state = BaseAPI.State.SUCCESS;
    }

    private void showDialog(string i_Define)
    {
        var dialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;
        dialog.SetTextFromDefine(i_Define);
        // Unlike the invite dialog, this OK handler both hides the dialog and plays the playYes
        // sound through CommonSEPlayer.
        var eventDelegate = EventDelegate.Set(dialog.buttonOk.onClick, () =>
        {
            dialog.HideDialog();

            CommonSEPlayer.findComponent().playYes();
        });
        dialog.ShowDialogOk();
    }

    public class Request
    {
        public string code;
    }

    public class Response : BaseAPI.ResponseBase
    {
        public bool is_enable_serial = false;
        public DbPresentData[] presents = null;
    }
}
