// Stand-in for the web view plugin's WebViewObject: draws no page; keeps the address it was given and whether it is shown.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>The address last loaded, or null.</summary>
	public string url { get; private set; }

	/// <summary>Whether the page is shown over the game.</summary>
	public bool visibility { get; private set; }

	/// <param name="callback">Receives the messages a page sends to the game; no page is loaded here, so none come.</param>
	/// <param name="errorCallback">Receives load errors; none come either.</param>
	public void Init(Action<string> callback, Action<string> errorCallback, bool transparent, bool zoom)
	{
	}

	/// <summary>Where the page would be drawn; nothing is drawn.</summary>
	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void SetVisibility(bool visibility)
	{
		this.visibility = visibility;
	}
}
