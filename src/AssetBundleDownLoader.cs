/*
 * Downloads the DLC asset bundles the server lists and reports the outcome through one of three
 * callbacks. checkVersion asks WebAPI for the list, handing it downloadContents, then picks a
 * callback from the list and result. downloadContents starts one downloadAndSaveFromServer
 * coroutine per file, each throttled by a shared counter, and waits until the load dialog reports
 * every file finished. Each file is fetched, written to disk and test-loaded as a bundle. Any
 * failure goes through retry until the retry limit, where the file's error code lands in result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using calvonor;


public class AssetBundleDownLoader : MonoBehaviour
{
	private LoadDialogViewer m_LoadDialog;
	string[] dlcList;
	/// <summary>
	/// Number of downloads currently running; every exit path of downloadAndSaveFromServer after
	/// its increment decrements it again.
	/// </summary>
	int nowDowonloadingCount = 0;
	/// <summary>
	/// 0 means success; it is set from the server's response, then overwritten with a file's error
	/// code when that file is given up.
	/// </summary>
	public int result;

	void Start()
	{
		initialize ();
	}
	
	
	public void initialize ()
	{
		m_LoadDialog = SingletonMono<Dialog>.instance.loadViewer;
	}
	
	//汎用処理
	//downLoadBoolを元にダウンロードするか、noneDLCCallbackを呼ぶか決める
	public IEnumerator checkVersion(Action noneDLCCallback , Action downLoadCompletedCallback , Action downLoadFailedCallback)
	{
		// Reset so an earlier run's error code cannot pick the failure callback.
		result = 0;
		//m_LoadDialogが空なら取得
		if (m_LoadDialog == null) {
			m_LoadDialog = SingletonMono<Dialog>.instance.loadViewer;
		}
		
		//WebAPIからDLCをとってくる
		yield return StartCoroutine (SingletonMono<WebAPI>.instance.requestVersionDlc (
			(data) => {
				dlcList = data.dlc_list;
				result = data.result;
			}
		, downloadContents));

		//ポップアップの表示待ち中にダイアログの強制破棄が行われた場合は終了する
		if (SingletonMono<WebAPI>.instance.pushDialogDispose) {
			yield break;
		}

		//WebApiのリクエストが失敗した場合、ダウンロードされた情報が0の場合NoneDLCCallbackを実行
		if (this.dlcList == null) {
			if (noneDLCCallback != null) {
				noneDLCCallback ();
			}
			yield break;
		}
		if (this.dlcList.Length == 0) {
			if (noneDLCCallback != null) {
				noneDLCCallback ();
			}
			yield break;
		}
		// A non-zero result (the server's, or the error code of a file given up) selects the failure
		// callback even though a download may already have run.
		if (result != 0) {
			if (downLoadFailedCallback != null)
				downLoadFailedCallback ();
		} else {
			if (downLoadCompletedCallback != null)
				downLoadCompletedCallback ();
		}
	}

	/// <summary>ダウンロード実行.</summary>
	private IEnumerator downloadContents()
	{
		if (dlcList == null) {
			yield break;
		}
		if (dlcList.Length == 0) {
			yield break;
		}

		//古いキャッシュの削除
		Caching.CleanCache();

		//スリープさせない
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//画面固めるもの取り除く
		SingletonMono<AssetBundleManager>.instance.unloadShader();
		SingletonMono<FixedData>.instance.unloadDLC();

		var loadIcon = SingletonMono<LoadingIcon>.instance;
		var tips = SingletonMono<Tips>.instance;
		var fade = SingletonMono<Fade>.instance;

		loadIcon.showConnecting();
		fade.show(1f, true);
		tips.showForDownLoad();
		m_LoadDialog.showGameDownLoadDialog (dlcList.Length);
		yield return new WaitForSeconds(0.1f);

		VersionData versionData = SingletonMono<SaveManager>.instance.versionData;
		int dlcVersion = 0;

		//ダウンロードを回す
		nowDowonloadingCount = 0;
		string dlcRoot = GlobalDefine.DLC_SERVER_ADDRESS;
		foreach (string fileName in dlcList) {
			// For an entry such as 3/chara.unity3d, url is the root plus /3/chara.unity3d, file is
			// chara.unity3d and ver is 3; each entry must begin with a number followed by a slash
			// for int.Parse to succeed.
			string url = dlcRoot + "/" + fileName;
			string file = fileName.Substring (fileName.LastIndexOf ('/') + 1);
			// The download is started but not awaited; completion is tracked through the load
			// dialog's count instead.
			StartCoroutine(downloadAndSaveFromServer (url, file, 0, 0));
			int ver = int.Parse (fileName.Substring (0, fileName.IndexOf ('/')));
			dlcVersion = dlcVersion > ver ? dlcVersion : ver;

			yield return 0;
		}

		//ダウンロード完了待ち
		while (!m_LoadDialog.isDownLoadComplete()){
			yield return 0;
		}

		// The saved version rises only while result is still 0 and never goes down: with a saved 2
		// and a highest listed 3, it becomes 3.
		if (result == 0 && dlcVersion > versionData.dlcVersion) {
			versionData.dlcVersion = dlcVersion;
		}
		Debug.Log("DLC Version : " + versionData.dlcVersion);
		SingletonMono<SaveManager>.instance.save();

		yield return new WaitForSeconds(0.1f);
		m_LoadDialog.hideAllLoadDialog ();
		loadIcon.hideConnecting();
		tips.hide();
		fade.hide();

	}

	//リトライ
	private void retry(string url, string fileName, int version, int count, int errorCode){
		// Past AUTO_RETRY_COUNT the file is given up: it counts as finished so the wait ends, and
		// result selects the failure callback.
		if (count > GlobalDefine.AUTO_RETRY_COUNT) {
			result = errorCode;
			m_LoadDialog.addDownLoadCompletedContents();
			return;
		}
		StartCoroutine(downloadAndSaveFromServer (url, fileName, 0, count));
		Debug.LogWarning("RETRY COUNT " + count + ":" + url + "  Because:" + errorCode);
	}

	// URL からファイルをダウンロードし、存在しない場合は作成する
	private IEnumerator downloadAndSaveFromServer(string url, string fileName, int version, int retryCount)
	{
		// Waits while more than DOWNLOAD_LIMITED_REQUEST_COUNT downloads run; check and increment
		// happen in the same frame, so at most that limit plus one run at once, and a limit of 0
		// disables the wait.
		while (nowDowonloadingCount > GlobalDefine.DOWNLOAD_LIMITED_REQUEST_COUNT) {
			if (GlobalDefine.DOWNLOAD_LIMITED_REQUEST_COUNT == 0) {
				break;
			}
			
			yield return 0;
		}
		nowDowonloadingCount++;

		// URL からファイルを読み込む
		string filePath = url;
		WWW www = new WWW(filePath);
		// Stops polling early once an error appears, so the failure is handled below.
		while (!www.isDone) {
			if (www.error != null) {
				break;
			}
			yield return 0;
		}

		// 読み込みエラーが無いかを確認する
		if (!System.String.IsNullOrEmpty(www.error)) {
			Debug.LogError("WWW download had an error: " + www.error);
			www.Dispose();
			//読み込みに失敗したならリトライにぶち込む
			nowDowonloadingCount--;
			retry(url, fileName, version, retryCount + 1, 1000000);
			yield break;
		}

		// ファイルを保存
		// 保存先ディレクトリを作成
		bool successfullySavedToFile = save (www, fileName);

		// ファイルの保存が出来なかった場合

		//保存に失敗したならリトライにぶち込む
		if (!successfullySavedToFile) {
			Debug.LogError("Failed Save");
			www.Dispose();
			nowDowonloadingCount--;
			retry(url, fileName, version, retryCount + 1, 1000100);
			yield break;
		}

		//アセットバンドルロードチェック
		string bundleName = Path.GetFileNameWithoutExtension(fileName);
		// Test-loads the saved file from dlcLoadPath as a bundle; a file that saved but cannot be
		// found or loaded is retried, each case with its own error code.
		AssetBundleRef bundle = new AssetBundleRef(GlobalDefine.dlcLoadPath, bundleName, timeout: 30.0f);

		//アセットバンドルがロード出来るか
		if(!bundle.isExistLocalFile())
		{
			www.Dispose();
			nowDowonloadingCount--;
			retry(url, fileName, version, retryCount + 1, 1000200);
			yield break;
		}

		yield return StartCoroutine(bundle.downloadAssetBundle());
		if (!System.String.IsNullOrEmpty(bundle.www.error)){
			Debug.LogError(bundle.www.error);
			www.Dispose();
			bundle.doneAndUnload();
			nowDowonloadingCount--;
			retry(url, fileName, version, retryCount + 1, 1000300);
			yield break;
		}

		if (bundle.www.assetBundle == null){
			Debug.LogError("AssetBundle is Empty");
			www.Dispose();
			bundle.doneAndUnload();
			nowDowonloadingCount--;
			retry(url, fileName, version, retryCount + 1, 1000400);
			yield break;
		}

		bundle.doneAndUnload();

		nowDowonloadingCount--;
		www.Dispose();
		m_LoadDialog.addDownLoadCompletedContents();//ダウンロード完了があるかチェック

		yield break;
	}
	
	private bool save(WWW www, string fileName)
	{
		// 保存先ディレクトリのパスを取得
		string dataPath = GlobalDefine.dlcSavePath;

		// ファイルを保存
		// 保存先ディレクトリを作成
		try {
			if (!Directory.Exists(dataPath)) {
				Directory.CreateDirectory(dataPath);
			}

			// アドレスからファイル名を取得し、出力ファイル名とする
			string outputFilePath = dataPath + "/" + fileName;
			// The output name always ends in .unity3d: foo becomes foo.unity3d, while foo.unity3d
			// stays as it is.
			if (!fileName.EndsWith(".unity3d")) {
				outputFilePath += ".unity3d";
			}
			File.WriteAllBytes(outputFilePath, www.bytes);
			
			return true;
		} catch (IOException e) {
			Debug.LogError(e);
			return false;
		} 
	}
}
