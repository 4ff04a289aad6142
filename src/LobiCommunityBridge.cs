using System;
using UnityEngine;

public class LobiCommunityBridge{

	private const string DEFAULT_BACK_SCHEME = "vegemagi://";

	public static void officialCommunityHandler() {
		OpenOfficialCommunity_android();
	}

	/* Android用
	 * 公式コミュニティを表示します */
	private static void OpenOfficialCommunity_android() {
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
		{
			// nkmに飛べるかチェック
			AndroidJavaObject intent4check = null;
			// A JNI failure is logged and then treated the same as the app being absent, so the
			// web fallback still runs.
			try {
			intent4check = pm.Call<AndroidJavaObject> ("getLaunchIntentForPackage", "com.kayac.nakamap");
			} catch (Exception e) {
				Debug.LogError (e);
			}
			if (intent4check == null) {
				// Lobi経由で公式コミュニティへ飛ぶ
				String url = "https://web.lobi.co/game/vegemagi?backScheme="+DEFAULT_BACK_SCHEME;
				// Returning here still disposes the three objects held by the outer using
				// statements.
				Application.OpenURL(url);
				return;
			}
			// The launch intent only served as a presence check, so it is released before the real
			// intent is built.
			intent4check.Dispose ();

			// nkmにIntent飛ばす;
			String OfficialCommunityUrl = "lobi://game_community?gameId=vegemagi&backScheme="+DEFAULT_BACK_SCHEME;
			using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
			using (AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri"))
			{
				intent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
				// Android's Uri.parse turns the string into the Uri object that setData requires.
				intent.Call<AndroidJavaObject>("setData", uri.CallStatic<AndroidJavaObject>("parse", OfficialCommunityUrl));
				currentActivity.Call("startActivity", intent);
			}
		}
	}
}
