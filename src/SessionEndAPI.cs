/*
 * Sends a fire-and-forget GET to /session/end: every callback is cleared, and requestImpl returns
 * without waiting for the reply.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class SessionEndAPI : BaseAPI
{
	private static readonly string END_POINT = "/session/end";

	protected override void Awake()
	{
		base.Awake();
		onSuccess = null;
		onFailed = null;
		onTimeout = null;
	}

	protected override IEnumerator requestImpl()
	{
		StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT), requestHeader));
		yield break;
	}
}
