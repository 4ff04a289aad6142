/*
 * Drives a three-step message screen: a launcher button, a list of messages stored by FelloPush,
 * and a detail view that shows a message's URL in a web view. Views are indexed 0 to 2, and
 * OpenView and CloseView move between them by calling each view's open and close methods by name
 * with Invoke. Opening the list rebuilds its rows from the stored messages and asks FelloPush for
 * fresh ones, and opening a detail marks that message read. onLaunchFromMessage parses a JSON
 * parameter with LitJson to find the message to open, and onUpdateMessages rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI; 
using System;
using System.Collections.Generic;
using LitJson;

public class MessageController : MonoBehaviour {
	[SerializeField]
	public RectTransform MessageListNodePrefab;
	public RectTransform MessageLauncherTransform;
	public RectTransform MessageListTransform;
	public RectTransform MessageDetailTransform;
	public RectTransform MessageListContentTransform;

	/// <summary>
	/// The index constants name positions in viewStates, and the method names are looked up on this
	/// component at run time, so renaming OpenLauncher, CloseList or the others breaks navigation
	/// without a compile error.
	/// </summary>
	private class ViewState {
		public static int IndexLauncher = 0;
		public static int IndexList = 1;
		public static int IndexDetail = 2;

        public ViewState(string open, string close, bool enabled)
        {
			OpenMethod = open;
			CloseMethod = close;
			Enabled = enabled;
		}

		public string OpenMethod { get; set; }
		public string CloseMethod { get; set; }
		public bool Enabled { get; set; }
	}

	private List<ViewState> viewStates = new List<ViewState>() {
		new ViewState ("OpenLauncher", "CloseLauncher", true),
		new ViewState ("OpenList", "CloseList", true),
		new ViewState ("OpenDetail", "CloseDetail", true),
	};

	private FelloPush fello;
	private int currentIndex = 0;
	private string currentMessageId;

	// Use this for initialization
	void Start () {
		// Found by GameObject name in Start, so a view method that runs before Start sees a null
		// fello.
		fello = GameObject.Find ("FelloPush").GetComponent<FelloPush> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Moves forward one view at a time from currentIndex. Example: from 0 with index 2, it closes
	/// the launcher, opens the list, closes the list and opens the detail, then sets currentIndex
	/// to 2.
	/// </summary>
	public void OpenView(int index) {
		// Index 0 is rejected here, so the launcher is reached only through CloseView.
		if (index <= 0 || index > viewStates.Count) {
			throw new System.ArgumentException("view index out of range", "index");
		}

		if (currentIndex == ViewState.IndexLauncher && index == ViewState.IndexLauncher) {
			return;
		}
		if (currentIndex == viewStates.Count && index == viewStates.Count) {
			return;
		}

		// 現在の画面から開きたい画面までのシーンを閉じたり開いたりする
		for (int i = currentIndex; i < index; ++i) {
			var prev = viewStates [i];
			var next = viewStates [i + 1];

			// 現在の画面を閉じる
			Invoke (prev.CloseMethod, 0f);

			// 次の画面を開く
			Invoke (next.OpenMethod, 0f);
		}

		// カレントをずらす
		currentIndex = index;
	}

	/// <summary>
	/// The id is stored first because OpenDetail, reached through Invoke, reads currentMessageId
	/// rather than taking a parameter.
	/// </summary>
	public void OpenViewForDetail(string messageId) {
		currentMessageId = messageId;
		OpenView (ViewState.IndexDetail);
	}

	/// <summary>
	/// Steps back exactly one view. Example: from the detail (2) it closes the detail and opens the
	/// list, which reloads rows and requests an update, and leaves currentIndex at 1; at the
	/// launcher it does nothing.
	/// </summary>
	public void CloseView() {
		if (currentIndex <= 0) {
			return;
		}

		// Viewを閉じる
		var prev = viewStates [currentIndex];
		var next = viewStates [currentIndex - 1];

		// 前のViewを閉じる
		Invoke(prev.CloseMethod, 0f);

		// 次のViewを開く
		Invoke(next.OpenMethod, 0f);

		// カレントをずらす
		currentIndex -= 1;
	}

	void OpenLauncher() {
		MessageLauncherTransform.gameObject.SetActive (true);
	}

	void CloseLauncher() {
		MessageLauncherTransform.gameObject.SetActive (false);
	}

	void OpenList() {
		MessageListTransform.gameObject.SetActive (true);
		ReloadMessages ();
		fello.UpdateMessages ();
	}

    void ReloadMessages() {
        // Old rows are destroyed before new ones are built, so each reload adds one row per stored
        // message.
        foreach (Transform child in MessageListContentTransform)
        {
            Destroy(child.gameObject);
        }

        var results = fello.GetStoredMessages ();
		foreach (Message message in results) {
			// Copied into a loop-local so each button's listener keeps its own message id rather
			// than the last one.
			string messageId = message.message_id;
			string messageTitle = message.title;
			System.DateTime epochTime = new System.DateTime (1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			// delivered_at is taken as seconds since the Unix epoch in UTC and shown in local
			// time; for example, 86400 is 1970/1/2 0:00:00 UTC before conversion.
			string messageDate = epochTime.AddSeconds(message.delivered_at).ToLocalTime().ToString ("yyyy/M/d H:mm:ss");
			bool messageRead = (message.read == 1);

			RectTransform messageNode = Instantiate (MessageListNodePrefab) as RectTransform;
			messageNode.GetComponentInChildren<Button> ().onClick.AddListener (() => OpenViewForDetail (messageId));
			messageNode.Find ("Button/Title").gameObject.GetComponent<Text> ().text = messageTitle;
			messageNode.Find ("Button/Date").gameObject.GetComponent<Text> ().text = messageDate;
			// The read marker is shown only for unread messages, meaning any read value other than
			// 1.
			messageNode.Find ("Button/Read").gameObject.SetActive (!messageRead);
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position under the new parent.
			messageNode.SetParent (MessageListContentTransform, false);
		}

		// The launcher label is refreshed on every reload, so its count follows the latest reload.
		int unreadCount = fello.GetUnreadMessageCount ();

		SetUnreadCount (unreadCount);
	}

	public void SetUnreadCount(int unreadCount) {
		string prefix = "お知らせ一覧を開く";

		GameObject labelMessage = MessageLauncherTransform.Find ("Container/Button/Text").gameObject;

		// Example: 3 unread messages append the count in parentheses to the prefix, while 0 shows
		// the prefix alone.
		if (unreadCount == 0) {
			labelMessage.GetComponent<Text> ().text = prefix;
		} else {
			labelMessage.GetComponent<Text> ().text = prefix + " (未読 " + unreadCount + " 件)";
		}
	}

	void CloseList() {
		MessageListTransform.gameObject.SetActive (false);

        foreach (Transform child in MessageListContentTransform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
	}

	void OpenDetail() {
		// Without a stored id nothing is shown or marked read.
		if (currentMessageId == null || currentMessageId.Equals (string.Empty)) {
			return;
		}
		MessageDetailTransform.gameObject.SetActive (true);

		// メッセージを取得
		Message message = fello.GetMessage (currentMessageId);

		// ウェブビューを表示
		WebViewObject webViewObject = MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>();
		// Init runs on every open of the detail view, and its callback only logs messages from the
		// page.
		webViewObject.Init (
			(msg) => { Debug.Log (msg); },
			null,
			false,
			false
		);
		webViewObject.SetMargins (10, 100, 10, 10);
		webViewObject.LoadURL (message.url);
		webViewObject.SetVisibility (true);

		// Marking the message read and then requesting an update lets the list and the unread
		// count include this change on the next reload.
		fello.MarkMessagesRead (new List<string>{currentMessageId});

		fello.UpdateMessages ();
	}

	void CloseDetail() {
		WebViewObject webViewObject = MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>();
		webViewObject.SetVisibility (false);

		MessageDetailTransform.gameObject.SetActive (false);
	}

	public void onLaunchFromNotification(string param) {
		Debug.Log ("MessageController onLaunchFromNotification:"+param);
	}

	public void onLaunchFromMessage(string param) {
		Debug.Log ("MessageController onLaunchFromMessage:" + param);
		// The callback parameter is JSON mapped onto CallbackParams, whose id names the message.
		CallbackParams cp = JsonMapper.ToObject<CallbackParams> (param);

		// メッセージを取得
		string messageId = cp.id;
		fello.MarkMessagesRead (new List<string>{messageId});

		Message message = fello.GetMessage (messageId);

		// ウェブビューを表示
		string url = message.message_id;
		OpenViewForDetail (url);
	}

	public void onUpdateMessages() {
		Debug.Log ("MessageController onUpdateMessages");
		ReloadMessages ();
	}
}
