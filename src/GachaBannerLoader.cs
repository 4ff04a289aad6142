/*
 * Loads a gacha banner atlas from a downloaded asset bundle and shows its texture on this object's
 * UITexture. Loaded atlases are kept as children of a shared GachaBannerDLCCache object and named
 * after their bundle. Later loads of the same banner reuse that instance instead of downloading
 * again. loadGachaBannerImage must be run as a coroutine, and unloadGachaBannerImage clears the
 * texture and releases unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaBannerLoader : MonoBehaviour {
   private UITexture m_Texture;
   private UIAtlas m_RefAtlas;
   private AssetBundleRef m_BundleRef;
   
   private GameObject m_GachaBannerCache;
   
   public UITexture texture{
      get{
         return m_Texture;
      }
   }
   
   private void Awake()
   {
      m_Texture = GetComponent<UITexture>();
      
      // The cache object is looked up by name so that every loader in the scene shares one; the
      // first loader to wake creates it.
      m_GachaBannerCache = GameObject.Find("GachaBannerDLCCache");
      if(m_GachaBannerCache == null){
         m_GachaBannerCache = new GameObject("GachaBannerDLCCache");
      }
   }
   
   //GachaBannerxxx(0埋めされる)の形式でファイル名を生成
   public IEnumerator loadGachaBannerImage(int i_GachaBannerId)
   {
      // Id 7 becomes GachaBanner007. Ids of four or more digits keep all their digits, so 1234
      // gives GachaBanner1234.
      string filePath = "GachaBanner"+i_GachaBannerId.ToString("000");
      
      if(m_Texture == null){
         m_Texture = GetComponent<UITexture>();
      }
      
      // Waits for the load to finish; m_RefAtlas is assigned inside loadAssetBundle, from either
      // the cache or a fresh download.
      yield return StartCoroutine(loadAssetBundle(GlobalDefine.dlcLoadPath, filePath, "GachaBanner"));
      
      if(m_RefAtlas == null){
         Debug.LogWarning("Atlas Nothiong : " +filePath);
         yield break;
      }
      m_Texture.mainTexture = m_RefAtlas.texture;
      m_Texture.material = m_RefAtlas.spriteMaterial;
      m_Texture.uvRect = new Rect(0,0,0.25f,0.25f);
   }
   
   
   public void unloadGachaBannerImage()
   {
      m_Texture.mainTexture = null;
      m_Texture.material = null;
      
      if(m_BundleRef != null){
         m_BundleRef.doneAndUnload();
         m_BundleRef = null;
      }
      
      // Releases assets that are no longer referenced now that the texture and material are
      // cleared. The cached atlas child stays under the cache object.
      Resources.UnloadUnusedAssets();
   }
   
   
   private IEnumerator loadAssetBundle(string path,string bundleName,string assetName)
   {
      // Cache children are named by bundle name. Unity's bool conversion is false for a missing or
      // destroyed object, so a destroyed child counts as a miss.
      Transform cache = m_GachaBannerCache.transform.FindChild(bundleName);
      //キャッシュにあるならキャッシュを使う
      if((bool)cache){
          m_RefAtlas = cache.GetComponent<UIAtlas>();
          yield break;
      }
      
      AssetBundleRef bundleRef = new AssetBundleRef(path,bundleName,30f);
      yield return StartCoroutine(bundleRef.downloadAssetBundle());
      
      if(bundleRef.www == null){
         Debug.LogError("Cannot Download Assetbundle :"+path+"/"+bundleName);
         yield break;
      }
      
      if(bundleRef.www.assetBundle == null){
         Debug.LogError("Cannot Download Assetbundle :"+path+"/"+bundleName);
         yield break;
      }
      
      // Instantiates the bundle's GameObject asset and hands it the bundleRef through
      // AssetBundleAutoUnloader. It is renamed to the bundle name so that the cache lookup above
      // finds it next time.
      GameObject go = (GameObject)Instantiate(bundleRef.www.assetBundle.Load(assetName, typeof(GameObject)));
      go.AddComponent<AssetBundleAutoUnloader>().bundleRef = bundleRef;
      go.name = bundleName;
      go.transform.parent = m_GachaBannerCache.transform;
      
      if(go == null){
         Debug.LogError("Cannot GetComponent UIAtlas:"+bundleName+"Asset:"+assetName);
         yield break;
      }
      
      m_RefAtlas = go.GetComponent<UIAtlas>();
   }
}
