/*
 * Runs signup, external-id updates and user-name updates as coroutines built on LobiAPIWrapper's
 * state loop. Each coroutine shows the connecting icon, clears the dialog state and sends a
 * request through LobiCoreAPIBridge. It passes this GameObject's name and a callback method name
 * as strings, so the onX methods must keep those names. Each callback maps status "0" to DONE and
 * shows the error dialog for other codes, whose buttons set RETRY (resend) or DISPOSE (return to
 * title). For names, status "102" triggers an automatic retry with a numeric suffix.
 */
using UnityEngine;
using System.Collections;
using Kayac.Lobi.SDK;

public class LobiUserAccountAPI : LobiAPIWrapper
{
	/// <summary>
	/// Set by onUpdateUserName on status 102 and read by the retry branch to decide whether to add
	/// a suffix.
	/// </summary>
	private bool isUsedName = false;

	public IEnumerator signupWithBaseName(string baseName, string encryptExId, string encryptIv)
	{
		yield return StartCoroutine(showConnectingIcon(false));
		resetDialogState();

		LobiCoreAPIBridge.SignupWithBaseName(name, "onSignup", baseName, encryptExId, encryptIv);
		
		// From here only a callback or a dialog button changes the state, and the loop yields one
		// frame per check.
		m_State = State.WAIT;
		while (state != State.DONE)
		{
			if (m_State == State.WAIT)
			{
				yield return 0;
			}
			else if (m_State == State.RETRY)
			{
				// The icon is shown again because showErrorDialog hid it before the dialog
				// appeared.
				yield return StartCoroutine(showConnectingIcon(false));
				LobiCoreAPIBridge.SignupWithBaseName(name, "onSignup", baseName, encryptExId, encryptIv);
				
				m_State = State.WAIT;
			}
			else if (m_State == State.DISPOSE)
			{
				// On DISPOSE the coroutine ends without hiding the icon, as the scene is being
				// replaced.
				dispose();
				yield break;
			}
		}
		yield return StartCoroutine(hideConnectingIcon(false));
	}

	public IEnumerator updateExId(string encryptExId, string encryptIv) {

		// Ends with no request when no one is signed in, and the state is left unchanged.
		if (!LobiCoreBridge.IsSignedIn ()) {
			// サインインしてない
			yield break;
		}

		yield return StartCoroutine(showConnectingIcon(false));
		resetDialogState();

		LobiCoreAPIBridge.UpdateEncryptedExternalId(name, "onUpdateExId",encryptExId, encryptIv);

		m_State = State.WAIT;
		while (state != State.DONE)
		{
			if (m_State == State.WAIT)
			{
				yield return 0;
			}
			else if (m_State == State.RETRY)
			{
				yield return StartCoroutine(showConnectingIcon(false));
				LobiCoreAPIBridge.UpdateEncryptedExternalId(name, "onUpdateExId", encryptExId, encryptIv);

				m_State = State.WAIT;
			}
			else if (m_State == State.DISPOSE)
			{
				dispose();
				yield break;
			}
		}
		yield return StartCoroutine(hideConnectingIcon(false));
	}

	public IEnumerator updateUserName(string userName) {

		if (!LobiCoreBridge.IsSignedIn ()) {
			// サインインしてない
			yield break;
		}
		
		yield return StartCoroutine(showConnectingIcon(false));
		resetDialogState();
		
		LobiCoreAPIBridge.UpdateUserName(name, "onUpdateUserName", userName);

		m_State = State.WAIT;
		// Both values are reset per call, so suffixes restart from 1 on every updateUserName.
		isUsedName = false;
		int retryCount = 0;
		while (state != State.DONE)
		{
			if (m_State == State.WAIT)
			{
				yield return 0;
			}
			else if (m_State == State.RETRY)
			{
				yield return StartCoroutine(showConnectingIcon(false));
				// The suffix is added to the original name, not to the last try. For example,
				// "Player" rejected twice is retried as "Player1", then "Player2".
				if (isUsedName){
					retryCount ++;
					LobiCoreAPIBridge.UpdateUserName(name, "onUpdateUserName", userName+retryCount);
				} else {
					LobiCoreAPIBridge.UpdateUserName(name, "onUpdateUserName", userName);
				}
				
				m_State = State.WAIT;
			}
			else if (m_State == State.DISPOSE)
			{
				dispose();
				yield break;
			}
		}
		yield return StartCoroutine(hideConnectingIcon(false));
	}
	
	private void onSignup(string message)
	{
		Debug.Log ("onSignup:"+message);
		string statusCode = getStatusCode(message);
		if (statusCode == "0")
		{
			m_State = State.DONE;
		}
		else
		{
			// The state stays WAIT here, and the dialog's button later moves the loop to RETRY or
			// DISPOSE.
			StartCoroutine(showErrorDialog(statusCode, false));
		}
	}

	private void onUpdateExId(string message)
	{
		Debug.Log ("onUpdateExId:"+message);
		string statusCode = getStatusCode(message);
		if (statusCode == "0")
		{
			m_State = State.DONE;
		}
		else
		{
			StartCoroutine(showErrorDialog(statusCode, false));
		}
	}

	private void onUpdateUserName(string message)
	{
		Debug.Log(message);
		string statusCode = getStatusCode(message);
		if (statusCode == "0")
		{
			m_State = State.DONE;
		}
		else if (statusCode == "102")
		{
			// Status 102 retries directly without a dialog, and the flag below makes that retry
			// use a suffixed name.
			m_State = State.RETRY;
			// 使われてるフラグ
			isUsedName = true;
		}
		else
		{
			StartCoroutine(showErrorDialog(statusCode, false));
		}
	}
}
