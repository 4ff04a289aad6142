/*
 * Tracks one asset bundle download. downloadAssetBundle fills www from the cache or from the url,
 * and it sets isDone when the load finishes, fails or times out. wait and waitAndLoad poll isDone
 * from other coroutines. doneAndUnload releases the request and its bundle and also sets isDone,
 * so coroutines still waiting stop.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AssetBundleRef {
	public WWW www;
	public string url;
	public string bundleName;
	public float timeout;
	public bool isDone;
	public AssetBundleRef( string url, string bundleName, float timeout ){
		this.url = url;
		this.bundleName = bundleName;
		this.timeout = timeout;
		isDone = false;
	}
	
	#region public
	/// <summary>
	/// Downloads the asset bundle.
	/// </summary>
	/// <returns>The asset bundle.</returns>
	public IEnumerator downloadAssetBundle(){
		
		while (!Caching.ready){
			yield return null;
		}
		// WWWでダウンロードする
		string filePath = url + "/" + bundleName + ".unity3d";
		// The copy under dlcSavePath is only checked for existence, while the request goes to
		// filePath built from url. If the copy is missing, www stays null and isDone is set, so
		// waiters return at once.
		string path = GlobalDefine.dlcSavePath+"/"+ bundleName + ".unity3d";
		if(!File.Exists(path))
		{
			Debug.LogError("File Not Found :  " + path);
			www = null;
			isDone = true;
			yield break;
		}
		
		www = WWW.LoadFromCacheOrDownload(filePath, 0);
		float timer = 0f;
		while((!isDone) )
		{
			if(www == null)break;
			if( www.isDone )break;
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("WWW download had an error: " + www.error);
				isDone = true;
				yield break;
			}
			// After timeout seconds the request is disposed and isDone is set, so waiters stop
			// waiting.
			if( timer > timeout ){
				if( !www.isDone ){
					www.Dispose ();
				}
				Debug.LogError( "Time Out....." );
				isDone = true;
				yield break;
			}
			// timer adds scaled frame time, so with the 30-second timeout AssetBundleManager
			// passes in, the loop gives up after about 30 seconds of game time.
			timer += Time.deltaTime;
			yield return 0;
		}
		isDone = true;
		yield break;
	}
	
	public bool isExistLocalFile() {
		string path = GlobalDefine.dlcSavePath + "/" + bundleName + ".unity3d";
		return File.Exists(path);
	}

	public void doneAndUnload(){
		isDone = true;
		if( www == null ){
			www = null;
		} else {
			if( !www.isDone ){
				www.Dispose ();
				www = null;
			} else {
				// Unload(true) also frees objects already loaded from the bundle; an unfinished
				// request is only disposed.
				if(www.assetBundle!=null)www.assetBundle.Unload( true );
				www.Dispose ();
				www = null;
			}
		}
	}
	
	/// <summary>
	/// Waits the and load.
	/// </summary>
	/// <returns>The and load.</returns>
	public IEnumerator waitAndLoad(){
		float timer = 0f;
		while(!isDone ){
			timer += Time.deltaTime;
			if( timer > timeout ){
				break;
			}
			yield return 0;
		}
		yield return downloadAssetBundle();
		yield break;	
	}
	
	public IEnumerator wait(){
		while( !isDone ){
			yield return 0;
		}
		yield break;
	}
	#endregion
}
