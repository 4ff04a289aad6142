/*
 * Runs HTTP requests with Unity's WWW class inside coroutines, then hands the finished WWW to one
 * of three callbacks the caller sets, for success, failure or timeout. Every request overload ends
 * up in the four-argument requestPOST, which builds the WWW and yields to wait. wait polls once
 * per frame until the request ends or the timeout runs out. The callbacks are read when the
 * request ends, not when it starts. isDone is one flag shared by every request started on the same
 * component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HttpClientMono : MonoBehaviour
{

    // メンバ変数
    #region member variable
    // リクエストのタイムアウト（この時間を超えるとタイムアウト）
    public float m_Timeout;
    // 終了しているかどうか(成功/エラー/タイムアウト)
    protected bool m_IsDone;

    // 成功
    protected Func<WWW ,IEnumerator> m_OnSuccess;
    // 失敗
    protected Func<WWW, IEnumerator> m_OnFailed;
    // タイムアウト
    protected Func<WWW, IEnumerator> m_OnTimeout;
    #endregion member variable

    // プロパティ
    #region property
    /// <summary>
    /// リクエストのタイムアウト（この時間を超えるとonTimeoutが走る）（単位：秒）
    /// </summary>
    /// <value>The timeout.</value>
    public float timeout { get { return m_Timeout; } set { m_Timeout = value; } }
    /// <summary>
    /// リクエストが終了しているかのフラグを取得する
    /// </summary>
    /// <value>Is done.</value>
    public bool isDone { get { return m_IsDone; } }

    /// <summary>
    /// http成功時の処理を登録する
    /// </summary>
    /// <value>The on success.</value>
    public Func<WWW, IEnumerator> onSuccess { get { return m_OnSuccess; } set { m_OnSuccess = value; } }
    /// <summary>
    /// http失敗時の処理を登録する
    /// </summary>
    /// <value>The on failed.</value>
    public Func<WWW, IEnumerator> onFailed { get { return m_OnFailed; } set { m_OnFailed = value; } }
    /// <summary>
    /// httpタイムアウト時の処理を登録する
    /// </summary>
    /// <value>The on timeout.</value>
    public Func<WWW, IEnumerator> onTimeout { get { return m_OnTimeout; } set { m_OnTimeout = value; } }
    #endregion property

    #region api
    /// <summary>
    /// GETリクエスト。結果はonSuccessで取得。
    /// </summary>
    public IEnumerator requestGET(string url)
    {
        yield return StartCoroutine(requestGET(url, null));
    }
    /// <summary>
    /// GETリクエスト。結果はonSuccessで取得。
    /// </summary>
    public IEnumerator requestGET(string url, Dictionary<string,string> headers)
    {
        // WWW sends a GET when the body is null, so GET requests reuse the POST path.
        yield return StartCoroutine(requestPOST(url, null, headers));
    }
    /// <summary>
    /// POSTリクエスト。結果はonSuccessで取得。
    /// </summary>
    public IEnumerator requestPOST(string url, byte[] postData)
    {
        yield return StartCoroutine(requestPOST(url, postData, null));
    }
    /// <summary>
    /// POSTリクエスト。結果はonSuccessで取得。
    /// </summary>
    public IEnumerator requestPOST(string url, byte[] postData, Dictionary<string, string> headers)
    {
        WWW www = null;
        if (postData == null)
        {
            www = new WWW(url, postData, headers);
        }
        else
        {
            // A body is sent as a multipart form, with the bytes in a single field named
            // "postData".
            WWWForm form = new WWWForm();
            form.AddBinaryData("postData", postData);
            // The caller's headers are copied so that the form's headers are not added into the
            // caller's dictionary.
            Dictionary<string, string> sendHeader = (headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers));
            foreach (System.Collections.DictionaryEntry entry in form.headers)
            {
                // Add throws if the caller already supplied a header with the same key as one the
                // form sets.
                sendHeader.Add(Convert.ToString (entry.Key), Convert.ToString (entry.Value));
            }
            www = new WWW(url, form.data, sendHeader);
        }
        // Yielding the nested coroutine keeps the caller suspended until wait and any callback it
        // starts have finished.
        yield return StartCoroutine(wait(www));
    }
    #endregion api

    // 通信が完了するまで待機
    protected IEnumerator wait(WWW www)
    {
        // タイムアウト
        float t = timeout;

        m_IsDone = false;
        while (!www.isDone)
        {
            // A timeout of zero or less turns the countdown off. With 5 seconds at 60 frames per
            // second, the request times out after about 300 frames.
            if (timeout > 0)
            {
                t -= Time.deltaTime;
                if (t < 0 && !www.isDone)
                {// タイムアウト時の処理
                    Debug.LogWarning("Request timed out");
                    www.Dispose();
                    if (onTimeout != null)
                    {
                        yield return StartCoroutine(onTimeout(www));
                    }
                    // On this path isDone turns true only after onTimeout has finished.
                    m_IsDone = true;
                    yield break;
                }
            }
            yield return 0;
        }
        // Here isDone turns true before the success or failure callback runs. A null or empty
        // error counts as success.
        m_IsDone = true;

        // Error
        if (string.IsNullOrEmpty(www.error))
        {// Success
            if (this.onSuccess != null)
            {
                yield return StartCoroutine(this.onSuccess(www));
            }
        }
        else
        {
            if (this.onFailed != null)
            {
                yield return StartCoroutine(this.onFailed(www));
            }
        }
    }
}
