/*
 * Wraps a WebViewLoader placed on "WebView/WebViewArea", with a header that holds Back and Close
 * buttons. On start it copies bundled error page files from streaming assets into persistent
 * storage. Awake creates the loader and a screen-sized collider, wires the buttons, then calls
 * close so the view starts hidden. open and close switch the loader, the area object and the
 * header object together and fire onOpen or onClose.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// 共通の WebViewControl
/// </summary>
public class CommonWebView : MonoBehaviour
{
	private WebViewLoader	m_WebView;
	
	private BoxCollider		m_Collider;
	
	// このスクリプトでも WebView の表示非表示をコントロールする。WebView.cs にオフにしている GameObject は表示されてない時に処理を重くするので。
	private GameObject		m_WebViewRoot;
	private GameObject		m_WebViewHeaderRoot;
	
	private CommonSEPlayer	m_SEPlayer;
		
	private UIButton		m_Close;
	private UIButton		m_Back;
	
	private Action			m_OnClose;
	private Action			m_OnOpen;
	
	/// <summary>
	/// WebViw を閉じた時のコールバック
	/// </summary>
	/// <value>The on close.</value>
	public Action onClose {
		get { return m_OnClose; }
		set { m_OnClose = value; }
	}
	
	/// <summary>
	/// WebViw を開いた時のコールバック
	/// </summary>
	/// <value>The on open.</value>
	public Action onOpen {
		get { return m_OnOpen; }
		set { m_OnOpen = value; }
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	/// <value>The close button.</value>
	public UIButton closeButton {
		get { return m_Close; }
	}
	
	void Awake()
	{		
		m_WebViewRoot = transform.FindChild("WebView/WebViewArea").gameObject;
		m_WebView = m_WebViewRoot.AddComponent<WebViewLoader>();
		m_WebView.rootObj = gameObject;
		m_Collider = m_WebViewRoot.AddComponent<BoxCollider>();
		m_Collider.size = GlobalDefine.SCREEN_COLLIDER_SIZE;
		// The negated parent offset moves the collider back onto the screen origin. For example, a
		// parent at localPosition (0,-50,0) gives a center of (0,50,0).
		m_Collider.center = -m_WebViewRoot.transform.parent.localPosition;
		
		m_WebViewHeaderRoot = transform.FindChild("WebViewHeader").gameObject;
		
		m_Back  = transform.FindChild("WebViewHeader/Back").GetComponent<UIButton>();
		m_Close = transform.FindChild("WebViewHeader/Close").GetComponent<UIButton>();
		
		m_SEPlayer = CommonSEPlayer.findComponent();
		
		EventDelegate.Set(
			m_Back.onClick,
			delegate() {
				back();
				m_SEPlayer.playCancel();
			}
		);
		
		EventDelegate.Set(
			m_Close.onClick,
			delegate() {
				close();
				m_SEPlayer.playCancel();
			}
		);
		
		
		// Closing here hides the view from the start; onClose runs here only if it was assigned
		// before Awake.
		close();
	}
	
	private IEnumerator Start()
	{
		// AssetBundleに内包していると参照方法がきつく、直でファイル指定して読み込んでるので。

		string destPath = Application.persistentDataPath + "/html";
		string srcPath = Application.streamingAssetsPath + "/WebView";
		
		// Error pages go to persistentDataPath/html, with images in its img subfolder.
		yield return StartCoroutine( copyErrorPageData(srcPath, destPath) );
	}
	
	/// <summary>
	/// 戻る
	/// </summary>
	public void back()
	{
		m_WebView.back();
	}
	
	/// <summary>
	/// WebViewを閉じる
	/// </summary>
	public void close()
	{
		m_WebView.hide();
		
		// onClose runs after the loader is hidden but before the root and header objects are
		// deactivated.
		if(onClose != null) {
			onClose();
		}
		
		m_WebViewRoot.SetActive(false);
		m_WebViewHeaderRoot.SetActive(false);
	}
	
	/// <summary>
	/// URL から WebView を読み込む
	/// </summary>
	/// <param name="url">URL.</param>
	public void load(string url) {
		m_WebView.load(url);
	}
	
	/// <summary>
	/// WebViewを開く
	/// </summary>
	public void open()
	{
		m_WebView.show();
		
		if(onOpen != null) {
			onOpen();
		}
		
		m_WebViewRoot.SetActive(true);
		m_WebViewHeaderRoot.SetActive(true);
	}
	
	/// <summary>
	/// CHG對応：エラーページCOPY:20131226
	/// </summary>
	/// <returns>The error page data.</returns>
	/// <param name="sourceDirName">Source dir name.</param>
	/// <param name="destDirName">Destination dir name.</param>
	private IEnumerator copyErrorPageData(string sourceDirName, string destDirName)
	{
		// ディレクトリがすでに存在している場合は、なにもしない
		if( !Directory.Exists(destDirName) )
		{
			// ディレクトリが存在しなかったら、作る
			Directory.CreateDirectory(destDirName);
		}
		
		string[] htmlfiles = new string[] { (sourceDirName+"/error.html"),(sourceDirName+"/error.css") };
		// Only error.html and error.css go to the html folder; the two background images go to the
		// img subfolder below.
		yield return StartCoroutine( copyFiles(htmlfiles, destDirName) );
		

		if( !Directory.Exists(destDirName+"/img") )
		{
			// ディレクトリが存在しなかったら、作る
			Directory.CreateDirectory(destDirName+"/img");
		}

		string[] imagefiles = new string[] { (sourceDirName+"/img/bg_vege_sd.jpg"),(sourceDirName+"/img/bg_vege_hd.jpg") };
		yield return StartCoroutine( copyFiles(imagefiles,destDirName+"/img") );
		
	}
	
	/// <summary>
	/// Each source is read through WWW rather than File, since the streaming assets path is not
	/// always a plain file path.
	/// </summary>
	private IEnumerator copyFiles(string[] files, string destDirName)
	{
		foreach(string file in files)
		{
			string filename = Path.GetFileName(file);
			
			// 同じファイル名が存在していたら、何もしない
			if( File.Exists(destDirName+"/"+filename) )
			{
				// yield break ends the whole loop, so once one target file exists, the later files
				// in the list are neither checked nor copied.
				yield break;
			}

			WWW www = new WWW(file);
			// Polls once per frame until the read finishes.
			while(!www.isDone) {
				yield return 0;
			}
			
			if(!string.IsNullOrEmpty(www.error)) {
				Debug.LogError(file + ":" + www.error);
				// A failed read is logged and the loop moves on to the next file without writing
				// anything.
				continue;
			} else {
				File.WriteAllBytes(destDirName+"/"+filename, www.bytes);
			}				
		}

	}
	
}
