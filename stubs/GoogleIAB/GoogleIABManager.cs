// Stand-in for the Google in-app billing plugin's event object: the billing answers reach the game through these static events a frame after the call, as they come back from the store.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	/// <summary>
	/// No Raise method exists for billingNotSupportedEvent, queryInventoryFailedEvent or
	/// purchaseCompleteAwaitingVerificationEvent, so in this stub they never fire, unlike the
	/// plugin, which raises them from the store's replies.
	/// </summary>
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager s_Instance;
	List<Action> m_Pending = new List<Action>();

	/// <summary>Queues an answer for the next frame; the game subscribes after it calls init.</summary>
	internal static void Send(Action answer)
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<GoogleIABManager>();
		}
		s_Instance.m_Pending.Add(answer);
	}

	void Update()
	{
		if (m_Pending.Count == 0)
		{
			return;
		}
		List<Action> sending = m_Pending;
		m_Pending = new List<Action>();
		foreach (Action answer in sending)
		{
			answer();
		}
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
