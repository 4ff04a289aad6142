/*
 * Loads a world map atlas from a downloaded asset bundle and puts it on the sprite of the same
 * object. Each loaded bundle is instantiated once under a shared scene object and kept there by
 * bundle name, so a later load of the same world reuses the cached atlas instead of downloading
 * again. loadWorldMapImage must run as a coroutine: it clears the atlas field, waits for
 * loadAssetBundle to fill it, then assigns it to the sprite.
 */
using System.Collections;
using UnityEngine;

// ＤＬＣからワールドマップ画像をLoad
public class WorldMapImageLoader : MonoBehaviour
{
	UISprite m_Sprite = null;
    AssetBundleRef m_BundleRef = null;
    GameObject m_WorldMapCache = null;
    
	UIAtlas m_RefAtlas = null;

    public UISprite sprite
    {
        get { return m_Sprite; }
    }

    
	void Awake()
	{
		m_Sprite = GetComponent<UISprite>();
        // GameObject.Find only finds active objects, and every loader in the scene shares this one
        // cache object.
        m_WorldMapCache = GameObject.Find("WorldMapDLCCache");
        if (m_WorldMapCache == null)
        {
            m_WorldMapCache = new GameObject("WorldMapDLCCache");
        }
	}
	
	
	public IEnumerator loadWorldMapImage(int i_WorldId)
	{
		// World 3 gives the bundle name "WorldMap0003", which is also used as the cache child's
		// name.
		string filePath = "WorldMap" + i_WorldId.ToString( "0000" );
		
		m_RefAtlas = null;
		yield return StartCoroutine( loadAssetBundle( GlobalDefine.dlcLoadPath, filePath,"WorldMap") );
		
		
		if( m_Sprite == null )
		{
			m_Sprite = GetComponent<UISprite>();
		}
		
		
		// loadAssetBundle does not touch this on a failed download, so it stays null after
		// being cleared above.
		if( m_RefAtlas == null )
		{
			Debug.LogWarning( "Atlas Nothiong : " + filePath );
			yield break;
		}
		
		m_Sprite.atlas = m_RefAtlas;
		m_Sprite.spriteName = "WorldMap";
	}
	
	
	public void unloadWorldMapImage()
	{
		m_Sprite.atlas = null;
		
		if( m_BundleRef != null )
		{
            m_BundleRef.doneAndUnload();
			m_BundleRef = null;
		}
		
		// Releases assets that are no longer referenced, now that the sprite no longer points at
		// the atlas.
		Resources.UnloadUnusedAssets();
	}
	
	
	// アトラス取得
	IEnumerator loadAssetBundle( string path, string bundleName , string assetName  )
	{
		// キャッシュ
		Transform cache = m_WorldMapCache.transform.FindChild( bundleName );
		if( cache )
		{
			m_RefAtlas = cache.GetComponent<UIAtlas>();
			yield break;
		}
		
		AssetBundleRef bundleRef = new AssetBundleRef( path, bundleName , 30f );
		yield return StartCoroutine( bundleRef.downloadAssetBundle() );
		
		if( bundleRef.www == null )
		{
            Debug.LogError("Cannot Download Assetbundle :" + path + "/" + bundleName);
			yield break;
		}
		
		if( bundleRef.www.assetBundle == null )
		{
            Debug.LogError("Cannot Download Assetbundle :" + path + "/" + bundleName);
			yield break;
		}
        

        // キャッシュに追加
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(bundleRef.www.assetBundle.Load("WorldMap", typeof(GameObject)));
        
        // The cached object keeps the bundle reference through this component.
        go.AddComponent<AssetBundleAutoUnloader>().bundleRef = bundleRef;

        go.name = bundleName;
        go.transform.parent = m_WorldMapCache.transform;
		
		if( go == null )
		{
			Debug.LogError( "Cannot GetComponent UIAtlas:" + bundleName + "Asset:" + assetName );
			yield break;
		}
		
		m_RefAtlas = go.GetComponent<UIAtlas>();
	}
}
