/*
 * Sends a GET to /session/start without waiting for it; only failure is handled, and
 * onFailedCallback answers it by sending the request again.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class SessionStartAPI : BaseAPI
{
	private static readonly string END_POINT = "/session/start";

	protected override void Awake()
	{
		base.Awake();
		onSuccess = null;
		onFailed = onFailedCallback;
		onTimeout = null;
	}

	protected override IEnumerator requestImpl()
	{
		StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT), requestHeader));
		yield break;
	}

	private IEnumerator onFailedCallback(WWW www)
	{
		StartCoroutine(requestImpl());
		yield break;
	}
}
