/*
 * Writes a string to the Android clipboard through Unity's Java bridge. The class offers only a
 * setter, so nothing is read back.
 */
using UnityEngine;

namespace UniClipboardHelper
{
    public class Android
    {
        public static string clipBoard {
            set { exportString(value); }
        }

        public static void exportString(string exportData)
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The clipboard is set on the activity's UI thread, and the captured text is stored as
            // a plain-text clip labelled "simple text".
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                var clipboardManager = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
                AndroidJavaClass clipDataClass = new AndroidJavaClass("android.content.ClipData");
                AndroidJavaObject clipData = clipDataClass.CallStatic<AndroidJavaObject>("newPlainText", "simple text", exportData);
                clipboardManager.Call("setPrimaryClip", clipData);
            }));
        }
    }
}
