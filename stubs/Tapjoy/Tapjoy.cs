// Stand-in for the Tapjoy offer SDK's connection: it connects when first used and reports that once through OnConnectSuccess; it records nothing it is told.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;

		static bool s_Connected;

		public static bool IsConnected
		{
			get
			{
				Connect();
				return s_Connected;
			}
		}

		public static void SetUserID(string userId)
		{
			Connect();
		}

		public static void TrackPurchase(string productName, string currencyCode, double price, string campaignId)
		{
			Connect();
		}

		/// <summary>The SDK connects by itself at start-up; here that happens on the first call.</summary>
		internal static void Connect()
		{
			if (s_Connected)
			{
				return;
			}
			s_Connected = true;
			if (OnConnectSuccess != null)
			{
				OnConnectSuccess();
			}
		}
	}
}
