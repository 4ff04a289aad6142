/*
 * Base component for coroutine-driven server calls, tracking each call's progress in m_State.
 * Subclasses set WAIT and poll the state while a callback moves it on. On failure, showErrorDialog
 * hides the connecting icon and shows a dialog whose Yes and No buttons set RETRY or DISPOSE.
 * dispose leaves for the title scene. resetDialogState is meant to run before a new request so
 * that an earlier dialog result is cleared.
 */
using UnityEngine;
using System.Collections;
using Kayac.Lobi.SDK;
using LitJson;

public class LobiAPIWrapper : MonoBehaviour
{
    public enum State{
        WAIT,
        DONE,
        RETRY,
        DISPOSE,
    }


    protected State m_State;
    public State state
    {
        get { return m_State; }
    }

    /// <summary>
    /// Reads only the top-level status_code, so one helper serves every response shape.
    /// </summary>
    public string getStatusCode(string json)
    {
        JsonData jsonData = JsonMapper.ToObject(json);
        // The cast expects status_code to hold a JSON string, matching the "0" and "102" string
        // comparisons in callers.
        string statusCode = (string)jsonData["status_code"];
        return statusCode;
    }

    public T parse<T>(string json)
    {
        T data = JsonMapper.ToObject<T>(json);
        return data;
    }

    protected void dispose()
    {
        // Abandons the current flow by fading out to the title scene.
        calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.TITLE, (int)GlobalDefine.CameraDepth.LWF_1_AFTER, true);
    }

    protected void resetDialogState()
    {
        calvonor.SingletonMono<Dialog>.instance.serverErrorDialog.state = ServerConnectionErrorDialog.State.NONE;
    }

    /// <summary>
    /// Waits until the user presses a dialog button. The button handlers have by then set RETRY or
    /// DISPOSE for the polling loop to act on.
    /// </summary>
    protected IEnumerator showErrorDialog(string i_ErrorCode, bool isFade)
    {
        yield return StartCoroutine(hideConnectingIcon(isFade));
        ServerConnectionErrorDialog errorDialog = calvonor.SingletonMono<Dialog>.instance.serverErrorDialog;
        // The dialog always shows the same network message key whatever status code was received.
        errorDialog.show("MSG_NETWORK_CAN_NOT_CONNECT", onClickYes, onClickNo);
        while (!errorDialog.isPressed)
        {
            yield return 0;
        }
    }

    protected IEnumerator showConnectingIcon(bool isFade)
    {
        // Polls each frame until the LoadingIcon singleton exists, since it may not be created yet
        // when a request starts.
        while (calvonor.SingletonMono<LoadingIcon>.instance == null)
        {
            yield return 0;
        }
        yield return StartCoroutine(calvonor.SingletonMono<LoadingIcon>.instance.showConnecting(
            GlobalDefine.SERVER_CONNECT_ICON_WAIT,
            isFade));
    }
    protected IEnumerator hideConnectingIcon(bool isFade)
    {
        while (calvonor.SingletonMono<LoadingIcon>.instance == null)
        {
            yield return 0;
        }
        yield return StartCoroutine(calvonor.SingletonMono<LoadingIcon>.instance.hideConnecting(isFade));
    }

    /// <summary>
    /// Dialog callbacks write the shared state that the subclass loop is polling.
    /// </summary>
    private void onClickYes()
    {
        m_State = State.RETRY;
    }

    private void onClickNo()
    {
        m_State = State.DISPOSE;
    }
}
