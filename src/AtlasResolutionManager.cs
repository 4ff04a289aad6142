/*
 * Loads resolution-specific replacements for NGUI atlases. At Awake, each non-null entry of
 * atlases with a ResolutionSwitchController is refitted. loadDLCAtlas handles dlcAtlases the same
 * way, or, when GlobalDefine.enableDLC is set, starts one loadAssetBundle coroutine per atlas;
 * that coroutine downloads a bundle, instantiates its main asset under a cache root and sets it as
 * the atlas replacement. loadDLCAtlas sets the total, and the skip, failure and success paths each
 * raise the completed count, so callers poll checkDowloadCompleted to wait for all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AtlasResolutionManager : MonoBehaviour
{

	public List<GameObject> atlases;
	public List<GameObject> dlcAtlases;
	
    private GameObject m_GUIDLCCache;
    /// <summary>
    /// Raised by loadDLCAtlas and by its started coroutines; compared with dlcDownloadCount.
    /// </summary>
    private int dlcDownloadCompleted = 0;
    private int dlcDownloadCount = 0;
    
    void Awake()
    {
        name = "AtlasManager";
        // Parent for instantiated DLC atlases; loadAssetBundle looks up cached atlases here by
        // child name.
        m_GUIDLCCache = new GameObject("GUIDLCCacheRoot");
		loadResourcesAtlas();
	}

    public static AtlasResolutionManager findComponent()
	{
		return FindObjectOfType(typeof(AtlasResolutionManager)) as AtlasResolutionManager;
	}
    
    public bool checkDowloadCompleted()
    {
        // Also true before loadDLCAtlas has run, since both counters start at 0; with 3 DLC
        // atlases it turns true once the third finishes.
        return dlcDownloadCount <= dlcDownloadCompleted;
    }

	public void loadResourcesAtlas()
	{
		for (int i = 0;i < atlases.Count;i ++) {
			if (atlases[i] == null) {
				continue;
			}
			ResolutionSwitchController resSwitch = atlases[i].GetComponent<ResolutionSwitchController>();
			if (resSwitch == null) {
				continue;
			}
			resSwitch.fitAtlasToResolution();
		}
	}

    public IEnumerator loadDLCAtlas()
    {
        // The total is set before the loop because the coroutines started inside it finish later
        // and count toward it.
        dlcDownloadCount = dlcAtlases.Count;
        dlcDownloadCompleted = 0;
        string path = null;
        UIAtlas refAtlas = null;
        for (int i = 0;i < dlcAtlases.Count;i ++) {
            if (dlcAtlases[i] == null) {
                dlcDownloadCompleted++;
                continue;
            }

            if (GlobalDefine.enableDLC) {
                refAtlas = dlcAtlases[i].GetComponent<UIAtlas>();
                path = GlobalDefine.localGUIFilePath;
				
                string assetName = dlcAtlases[i].name;
                // Not awaited, so loadDLCAtlas returns while downloads are still running; the
                // bundle and asset are both named after the atlas object.
                StartCoroutine(loadAssetBundle(path, assetName, assetName, refAtlas));
            } else {
                ResolutionSwitchController resSwitch = dlcAtlases[i].GetComponent<ResolutionSwitchController>();
                if (resSwitch == null) {
                    dlcDownloadCompleted++;
                    continue;
                }
                resSwitch.fitAtlasToResolution();
                dlcDownloadCompleted++;
            }
        }
        yield break;
    }

    IEnumerator loadAssetBundle(string path, string bundleName, string assetName, UIAtlas refAtlas)
    {
        // A child with this name exists only if an earlier call instantiated the same bundle, so
        // that atlas is reused without a download.
        Transform cache = m_GUIDLCCache.transform.FindChild(bundleName);
        if (cache) {
            refAtlas.replacement = cache.GetComponent<UIAtlas>();
            dlcDownloadCompleted++;
            yield break;
        }
        AssetBundleRef bundleRef = new AssetBundleRef(path, bundleName, 30f);
        yield return StartCoroutine(bundleRef.downloadAssetBundle());
        // A failed download still raises the completed count, so checkDowloadCompleted
        // can become true.
        if ((object)bundleRef.www == null) {
            Debug.LogError("Cannot Download Assetbundle :" + path + "/" + bundleName);
            dlcDownloadCompleted++;
            yield break;
        }    
        if (bundleRef.www.assetBundle == null) {
            Debug.LogError("Cannot Download Assetbundle :" + path + "/" + bundleName);
            dlcDownloadCompleted++;
            yield break;
        }
        GameObject go = Instantiate(bundleRef.www.assetBundle.mainAsset) as GameObject;
        go.AddComponent<AssetBundleAutoUnloader>().bundleRef = bundleRef;
        go.name = bundleName;
        // Parented under the cache root and named after the bundle so a later lookup at the top of
        // this method finds it.
        go.transform.parent = m_GUIDLCCache.transform;
        if (go == null) {
            Debug.LogError("Cannot GetComponent UIAtlas:" + bundleName + "Asset:" + assetName);
            dlcDownloadCompleted += 1;
            yield break;
        }
        refAtlas.replacement = go.GetComponent<UIAtlas>();
        dlcDownloadCompleted++;
    }
}
