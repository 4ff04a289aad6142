/*
 * Puts a per-area background atlas on this object's UISprite. The atlas comes from a downloaded
 * asset bundle and is kept under a shared cache object in the scene. loadBattleFieldBgImage builds
 * the bundle name and runs loadAssetBundle, which either reuses a cached child with that name or
 * downloads, instantiates and parks the atlas object under the cache. The result is handed back
 * through m_RefAtlas. unloadBattleFieldBgImage detaches the atlas and lets Unity drop unused
 * assets.
 */
using UnityEngine;

public class BattleFieldBgLoader : MonoBehaviour
{
    private UISprite m_Sprite;
	private AssetBundleRef m_BundleRef = null;
    private GameObject m_BattleFieldBgCache;
    private UIAtlas m_RefAtlas = null;

    public UISprite sprite
    {
        get { return m_Sprite; }
    }

	private void Awake()
	{
		m_Sprite = GetComponent<UISprite>();
		// Looked up by name, so every loader shares one cache object, which is created by the
		// first loader that finds none.
		m_BattleFieldBgCache = GameObject.Find("BattleFieldBgDLCCache");
		if(m_BattleFieldBgCache == null)
		{
			m_BattleFieldBgCache = new GameObject("BattleFieldBgDLCCache");
		}
	}

	public System.Collections.IEnumerator loadBattleFieldBgImage(int i_BgId)
	{
		// "0000" pads the id to four digits, for example 7 gives "BattleFieldBg0007". This string
		// is both the bundle name and the cache child's name.
		string l_FilePath = "BattleFieldBg" + i_BgId.ToString("0000");

		yield return StartCoroutine(loadAssetBundle(GlobalDefine.dlcLoadPath, l_FilePath, "BattleFieldBg"));
		if (m_Sprite == null)
		{
			m_Sprite = GetComponent<UISprite>();
		}
		// m_RefAtlas stays null when nothing was cached and the download failed, and then the
		// sprite is left untouched.
		if (m_RefAtlas == null)
		{
			Debug.LogWarning("Atlas Nothiong : " + l_FilePath);
			yield break;
		}
		
		m_Sprite.atlas = m_RefAtlas;
		m_Sprite.spriteName = "BattleFieldBg";
	}
	
	/// <summary>
	/// Clears the sprite's atlas first, releases any held bundle reference, then asks Unity to free
	/// assets that are no longer referenced.
	/// </summary>
	public void unloadBattleFieldBgImage()
	{
		m_Sprite.atlas = null;
		
		if (m_BundleRef != null)
		{
			m_BundleRef.doneAndUnload();
			m_BundleRef = null;
		}
		
		Resources.UnloadUnusedAssets();
	}
	
    private System.Collections.IEnumerator loadAssetBundle(string path, string bundleName, string assetName)
    {
		// Cache hit: the atlas comes from the child named after the bundle, and no download
		// happens.
		Transform l_Cache = m_BattleFieldBgCache.transform.FindChild(bundleName);
		if(l_Cache)
		{
			m_RefAtlas = l_Cache.GetComponent<UIAtlas>() as UIAtlas;
			yield break;
		}
		
		AssetBundleRef l_BundleRef = new AssetBundleRef(path, bundleName, 30f);
		yield return StartCoroutine(l_BundleRef.downloadAssetBundle());


		if(l_BundleRef.www == null)
		{
			Debug.LogError("Cannot Download Assetbundle :" + path + "/" + bundleName);
			yield break;
		}
		if(l_BundleRef.www.assetBundle == null)
		{
			Debug.LogError("Cannot Download Assetbundle :" + path + "/" + bundleName);
			yield break;
		}
		
		// The instance gets an auto-unloader holding the bundle reference, and its name is set to
		// the bundle name so the FindChild lookup finds it next time.
		GameObject l_LoadObj = GameObject.Instantiate(l_BundleRef.www.assetBundle.Load("BattleFieldBg", typeof(GameObject))) as GameObject;
		l_LoadObj.AddComponent<AssetBundleAutoUnloader>().bundleRef = l_BundleRef;
		l_LoadObj.name = bundleName;
		l_LoadObj.transform.parent = m_BattleFieldBgCache.transform;
		if(l_LoadObj == null)
		{
			Debug.LogError("Cannot GetComponent UIAtlas:" + bundleName + "Asset:" + assetName);
			yield break;
		}
		m_RefAtlas = l_LoadObj.GetComponent<UIAtlas>() as UIAtlas;
	}
}
