using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the web view plugin for CommonWebView: loads pages, shows and hides the view, and goes
/// back through the pages it loaded. The native view is drawn below the header, so the header's
/// buttons stay free.
/// </summary>
public class WebViewLoader : MonoBehaviour
{
	// ヘッダーの高さ (640x960 基準)
	private static readonly float HEADER_HEIGHT = 100.0f;

	/// <summary> The root of the web view screen; the plugin object is made under it. </summary>
	public GameObject rootObj;

	private WebViewObject m_WebViewObject;
	private List<string> m_History = new List<string>();

	/// <summary>
	/// Made on first use, so rootObj is set by then.
	/// </summary>
	private WebViewObject webViewObject
	{
		get
		{
			if (m_WebViewObject == null)
			{
				GameObject obj = new GameObject("WebViewObject");
				obj.transform.parent = rootObj.transform;
				m_WebViewObject = obj.AddComponent<WebViewObject>();
				m_WebViewObject.Init(
					(msg) => { Debug.Log(msg); },
					(error) => { showErrorPage(error); },
					false,
					false
				);
				int top = (int)(Screen.height * HEADER_HEIGHT / calvonor.SingletonMono<calvonor.GlobalConfig>.instance.guiScreen.y);
				m_WebViewObject.SetMargins(0, top, 0, 0);
			}
			return m_WebViewObject;
		}
	}

	public void load(string url)
	{
		m_History.Add(url);
		webViewObject.LoadURL(url);
	}

	public void show()
	{
		webViewObject.SetVisibility(true);
	}

	public void hide()
	{
		m_History.Clear();
		webViewObject.SetVisibility(false);
	}

	/// <summary>
	/// Reloads the page before the current one; on the first page it does nothing.
	/// </summary>
	public void back()
	{
		if (m_History.Count < 2)
		{
			return;
		}
		m_History.RemoveAt(m_History.Count - 1);
		webViewObject.LoadURL(m_History[m_History.Count - 1]);
	}

	/// <summary>
	/// A page that fails to load is replaced by the local error page that CommonWebView copies to
	/// persistentDataPath/html.
	/// </summary>
	private void showErrorPage(string error)
	{
		Debug.LogError("WebView : " + error);
		webViewObject.LoadURL("file://" + Application.persistentDataPath + "/html/error.html");
	}
}
