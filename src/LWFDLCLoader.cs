/*
 * Loads the DLC bundles named in dlcNames through AssetBundleManager and counts finished loads, so
 * callers can poll checkDowloadCompleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LWFDLCLoader : MonoBehaviour {
	public List<string> dlcNames;
	private int dlcDownloadCompleted;
	private int dlcDownloadCount;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		this.gameObject.name = "LWFDLCLoader";
	}

	public static LWFDLCLoader findComponent(){
		return GameObject.FindObjectOfType<LWFDLCLoader>();
	}

	public bool checkDowloadCompleted()
	{
		if(GlobalDefine.enableDLC)
		{
			// Before loadDLCLWF runs, both counters are 0, so this already returns true; with 3
			// names it turns true again once all 3 loads have counted.
			return (dlcDownloadCount <= dlcDownloadCompleted );
		}
		return true;
	}

	/// <summary>
	/// Downloads the and create image.
	/// </summary>
	/// <returns>The and create image.</returns>
	public IEnumerator loadDLCLWF(){
		if(!GlobalDefine.enableDLC) yield break;
		dlcDownloadCount = dlcNames.Count;
		dlcDownloadCompleted = 0;
		string path = GlobalDefine.dlcLoadPath;
		foreach( string dlcName in dlcNames ){
			if( string.IsNullOrEmpty( dlcName ) ){
				dlcDownloadCompleted++;
				continue;
			}
			// Each bundle loads in its own coroutine, so this method ends before the loads do;
			// empty names count as done at once.
			StartCoroutine( loadAssetBundle( path, dlcName ) );
		}
	}
	
	/// <summary>
	/// Loads the asset bundle.
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="path">Path.</param>
	/// <param name="bundleName">Bundle name.</param>
	private IEnumerator loadAssetBundle( string path, string bundleName ){
		
		AssetBundleManager abManager = AssetBundleManager.instance;
		AssetBundleRef bundleRef = abManager.getAssetBundleFromPool ( bundleName );
		if( bundleRef != null ){
			// A bundle already in the pool counts as done without a new download.
			dlcDownloadCompleted++;
			yield break;
		}
		
		yield return StartCoroutine( abManager.downloadAssetBundle( path, bundleName, typeof( Texture2D ) ) );
		
		// The count rises whether or not the download succeeded.
		dlcDownloadCompleted++;
	}
}
