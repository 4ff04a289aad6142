using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton that owns every loaded bundle and asset; bundlePool is keyed by bundle name, assetPool
/// by name plus the asset's runtime type name.
/// </summary>
public class AssetBundleManager : calvonor.SingletonMono<AssetBundleManager> {
	public enum ImageType
	{
		Icon,		//アイコン画像
		Card,		//カード画像
		Pose,		//キャラクター画像
		Skill,		//スキルプレハブ
	}

	private Dictionary<string, AssetBundleRef> bundlePool = new Dictionary<string, AssetBundleRef>();
	private Dictionary<string, UnityEngine.Object> assetPool = new Dictionary<string, UnityEngine.Object>();
	private AssetBundle shaderBundle;
	private bool isShaderSetup;
	#region Singleton
	
	protected override void initializeSingleton ()
	{
		bundlePool	= new Dictionary<string, AssetBundleRef>();
		assetPool	= new Dictionary<string, UnityEngine.Object>();
		isShaderSetup = false;
	}
	
	#endregion

	private IEnumerator OnLevelWasLoaded(int level)
	{
		yield return StartCoroutine(setupAllShader());
		yield break;
	}
	/// <summary>
	/// Examples: card 42 as Icon gives "Card00042Icon"; skill 7 gives "Skill0007". Wider ids simply
	/// print more digits.
	/// </summary>
	public static string createBundleName( int cardId, ImageType imageType ){
		switch(imageType)
		{
			case ImageType.Skill:	return "Skill"+cardId.ToString("0000");
			default:				return "Card"+cardId.ToString("00000")+imageType.ToString("G");
		}
	}
	/// <summary>
	/// オブジェクトプールからの取得
	/// </summary>
	/// <returns>The asset from pool.</returns>
	/// <param name="assetName">Asset name.</param>
	/// <param name="type">Type.</param>
	public UnityEngine.Object getAssetFromPool( string assetName, Type type ){
		// The key appends the full type name, e.g. "UnityEngine.Texture2D", matching how addAsset
		// builds its keys.
		string key = type.ToString();
		string assetKeyName = assetName + key;
		if( assetPool.ContainsKey( assetKeyName ) ){
			return assetPool[assetKeyName];
		}
		return null;
	}
	/// <summary>
	/// カード画像ローカルプールから読み込み
	/// </summary>
	/// <returns>The asset from pool for card.</returns>
	/// <param name="cardId">Card identifier.</param>
	/// <param name="imageType">Image type.</param>
	/// <param name="type">Type.</param>
	public UnityEngine.Object getAssetFromPoolForCard( int cardId, ImageType imageType, Type type ){
		string bundleName = createBundleName( cardId, imageType);
		// The asset name repeats the image type, so card 42 Icon looks up "Card00042IconIcon" plus
		// the type name.
		string assetName = bundleName + imageType.ToString("G");
		return getAssetFromPool( assetName, type );
	}
	
	/// <summary>
	/// バンドルファイルを一時保管するプールオブジェクトの取得
	/// </summary>
	/// <returns>The asset bundle from pool.</returns>
	/// <param name="bundleName">Bundle name.</param>
	public AssetBundleRef getAssetBundleFromPool( string bundleName ){
		if( bundlePool.ContainsKey( bundleName ) ){
			return bundlePool[bundleName];
		}
		return null;
	}
	/// <summary>
	/// スキルバンドルファイルを一時保管するプールオブジェクトの取得
	/// </summary>
	/// <returns>The asset bundle pool for skill.</returns>
	/// <param name="skillId">Skill identifier.</param>
	public AssetBundleRef getAssetBundleFromPoolForSkill( int skillId ){
		string cacheName = "Skill"+skillId.ToString("0000");
		return getAssetBundleFromPool( cacheName) ;
	}
	public AssetBundleRef getAssetBundleFromPoolForCard( int cardId, ImageType imageType ){
		string bundleName = createBundleName( cardId, imageType);
		return getAssetBundleFromPool( bundleName);
	}
	
	/// <summary>
	/// Downloads the asset bundle.
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="url">URL.</param>
	/// <param name="bundleName">Bundle name.</param>
	/// <param name="type">Type.</param>
	public IEnumerator downloadAssetBundle( string url, string bundleName, Type type){
		// A bundle already in the pool is not downloaded again; a reference whose download failed
		// (www null) is waited on and loaded again.
		if(bundlePool.ContainsKey(bundleName))
		{
			if( bundlePool[bundleName].www == null ){
				yield return StartCoroutine( bundlePool[bundleName].waitAndLoad());
			}
			yield break;
		}
		
		// Registered before the download starts, so a second caller during the download finds it
		// in the pool rather than starting another.
		AssetBundleRef bundleRef = new AssetBundleRef( url, bundleName, 30f );
		addAssetBundleRef(bundleName, bundleRef );
		yield return StartCoroutine(bundleRef.downloadAssetBundle());
	}
	/// <summary>
	/// カード画像バンドルのダウンロード
	/// </summary>
	/// <returns>The asset bundle for card.</returns>
	/// <param name="cardId">Card identifier.</param>
	/// <param name="imageType">Image type.</param>
	/// <param name="type">Type.</param>
	public IEnumerator downloadAssetBundleForCard( int cardId, ImageType imageType,  Type type){
		string bundleName = createBundleName( cardId, imageType);
		string path = GlobalDefine.localCardFilePath;
		yield return StartCoroutine(downloadAssetBundle( path, bundleName, type));
	}
	public IEnumerator downloadAssetBundleForSkill( int skillId, ImageType imageType,  Type type){
		string bundleName = createBundleName( skillId, imageType);
		string path = GlobalDefine.localSkillFilePath;
		yield return StartCoroutine(downloadAssetBundle( path, bundleName, type));
	}
	public IEnumerator downloadAssetBundleForSkillPrefabs() {
		string bundleName = "SkillPrefabs";
		string path = GlobalDefine.localSkillFilePath;
		yield return StartCoroutine(downloadAssetBundle(path, bundleName, typeof(GameObject)));
	}

	/// <summary>
	/// Downloads the and load asset.
	/// </summary>
	/// <returns>The and load asset.</returns>
	/// <param name="url">URL.</param>
	/// <param name="bundleName">バンドル名.</param>
	/// <param name="assetName">Asset name.</param>
	/// <param name="type">タイプ.</param>
	public IEnumerator downloadAndLoadAsset( string url, string bundleName, string assetName, Type type){

		// For a bundle already pooled, a pending download is waited on first, then the asset is
		// loaded and waited on.
		if(bundlePool.ContainsKey(bundleName))
		{
			if( bundlePool[bundleName].www == null ){
				yield return StartCoroutine( bundlePool[bundleName].waitAndLoad());
			}
			yield return StartCoroutine( loadAsset(bundlePool[bundleName], assetName, type));
			yield break;		
		}
		
		AssetBundleRef bundleRef = new AssetBundleRef( url, bundleName, 30f );
		addAssetBundleRef(bundleName, bundleRef );
		yield return StartCoroutine(bundleRef.downloadAssetBundle());
		yield return StartCoroutine( loadAsset(bundleRef, assetName, type));
		
		yield break;
		
	}
	/// <summary>
	/// バンドルからのカード画像ロード
	/// </summary>
	/// <returns>The and load asset for card.</returns>
	/// <param name="cardId">Card identifier.</param>
	/// <param name="imageType">Image type.</param>
	/// <param name="type">Type.</param>
	public IEnumerator downloadAndLoadAssetForCard( int cardId, ImageType imageType,  Type type){
		string bundleName = createBundleName( cardId, imageType);
		string path = GlobalDefine.localCardFilePath;
		// Only the image type is passed as the asset name, so the pool key becomes bundle name +
		// type name + runtime type name.
		string assetName = imageType.ToString("G");
		yield return StartCoroutine(downloadAndLoadAsset( path, bundleName, assetName, type));
	}

	#region private

	/// <summary>
	/// Keys are bundleName+assetName unless the two are equal; addAsset then appends the runtime
	/// type name.
	/// </summary>
	private IEnumerator loadAsset( AssetBundleRef bundleRef, string assetName, Type type ){
		UnityEngine.Object asset = null;
		
		if( bundleRef.www == null  ){
			yield break;
		}
		if( bundleRef.www.assetBundle == null ){
			yield break;
		}
		
		AssetBundleRequest request = bundleRef.www.assetBundle.LoadAsync( assetName, type);
		asset = request.asset;
		yield return asset;
		if( asset == null ){
			yield break;
		}
		
		// These checks use keys without the type suffix that addAsset appends, so they need not
		// match the keys addAsset stores.
		if( assetPool.ContainsKey(assetName)){
			Resources.UnloadAsset( asset );
			asset = null;
			yield break;
		}
		if( assetPool.ContainsKey(bundleRef.bundleName+assetName)){
			Resources.UnloadAsset( asset );
			asset = null;
			yield break;
		}
		if( bundleRef.bundleName == assetName ){
			addAsset(assetName, asset );
		} else {
			addAsset(bundleRef.bundleName+assetName, asset );
		}
	}
	/// <summary>
	/// Loads the bundle's mainAsset and pools it under bundleName + asset.name.
	/// </summary>
	private IEnumerator loadAsset( AssetBundleRef bundleRef, Type type ){
		UnityEngine.Object asset = null;
		if( bundleRef.www == null  ){
			yield break;
		}
		if( bundleRef.www.assetBundle == null ){
			yield break;
		}
		asset = bundleRef.www.assetBundle.mainAsset;
		
		if( asset == null ){
			yield break;
		}
		if( assetPool.ContainsKey(bundleRef.bundleName+asset.name)){
			Resources.UnloadAsset( asset );
			asset = null;
			yield break;
		}
		addAsset(bundleRef.bundleName+asset.name, asset );
		
	}
	#endregion
	#region Public
	/// <summary>
	/// キャラ背景LWFファイルの読み込み
	/// </summary>
	/// <returns>The asset for lwf.</returns>
	/// <param name="bundleName">Bundle name.</param>
	/// <param name="assetName">Asset name.</param>
	/// <param name="type">Type.</param>
	public UnityEngine.Object loadAssetForLWF( string bundleName, string assetName, Type type ){
		// Returns null when the bundle has no www or loading throws a UnityException.
		UnityEngine.Object asset = null;

		// すでに読まれてるアセットを確認
		asset = getAssetFromPool( bundleName+assetName, type );
		if(asset)return asset;
		
		// キャラ画像のあるバンドル
		AssetBundleRef bundleRef = getAssetBundleFromPool ( bundleName );
		
		// バンドルが登録されていない場合
		if( bundleRef == null || bundleRef.www == null )
			return asset;
		// ファイルの読み込み
		try{
			// ロード
			asset = bundleRef.www.assetBundle.Load( assetName, type );
			// プールアセットの追加
			if( asset != null )
				addAsset( bundleName+assetName, asset );
			
			return asset;
		}catch(UnityException e){
			Debug.LogError(e);
			return asset;
		}
	}


	
	/// <summary>
	/// アセットの開放
	/// </summary>
	/// <param name="bundleName">Bundle name.</param>
	/// <param name="assetName">Asset name.</param>
	/// <param name="type">Type.</param>
	/// <param name="isUnloadAll">If set to <c>true</c> is unload all.</param>
	public void unload( string bundleName, string assetName, Type type, bool isUnloadAll ){		
		removeAssetBundleRef(bundleName);
		string keyName = type.ToString();
		string assetKeyName = assetName + keyName;
		removeAsset(assetKeyName);
	}
	/// <summary>
	/// カード画像アンロード
	/// </summary>
	/// <param name="cardId">Card identifier.</param>
	/// <param name="imageType">Image type.</param>
	/// <param name="type">Type.</param>
	/// <param name="isUnloadAll">If set to <c>true</c> is unload all.</param>
	public void unloadForCard( int cardId, ImageType imageType, Type type, bool isUnloadAll ){
		string bundleName = createBundleName( cardId, imageType);
		string assetName = bundleName + imageType.ToString("G");
		unload ( bundleName, assetName, type, isUnloadAll );
	}
	/// <summary>
	/// 全アセットのアンロード
	/// </summary>
	public void unloadAllAsset(){
		
		// Stops pending downloads first so none of them adds to the pools after they are cleared.
		StopAllCoroutines();
		
		// Both branches do the same thing; every bundle is unloaded with its assets before the
		// pools are cleared.
		foreach(AssetBundleRef bundleRef in bundlePool.Values){
			if( !bundleRef.isDone || bundleRef.www == null  ){
				bundleRef.doneAndUnload();
			} else {
				bundleRef.doneAndUnload();
			}
		}
		bundlePool.Clear();
		assetPool.Clear();		
	}
	#endregion
	
	#region private Bundle
	
	/// <summary>
	/// Adds the asset bundle ref.
	/// </summary>
	/// <param name="bundleName">Bundle name.</param>
	/// <param name="bundleRef">Bundle reference.</param>
	private void addAssetBundleRef( string bundleName, AssetBundleRef bundleRef ){
		if(bundlePool.ContainsKey(bundleName))
		{
			return;
		}
		bundlePool.Add(bundleName, bundleRef);
	}
	/// <summary>
	/// アセットバンドルのリムーブ
	/// </summary>
	/// <param name="bundleName">Bundle name.</param>
	private void removeAssetBundleRef( string bundleName ){
		// A null entry is removed, but the next line still reads it by key, which throws because
		// the key is gone.
		if( !bundlePool.ContainsKey( bundleName ) ) {return;}
		if( bundlePool[bundleName] == null ){
			bundlePool.Remove(bundleName);
		}
		if( bundlePool[bundleName].www != null ){
			bundlePool[bundleName].doneAndUnload();
			bundlePool.Remove(bundleName);
		}
	}
	#endregion
	
	#region private Asset
	/// <summary>
	/// Adds the asset.
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	/// <param name="obj">Object.</param>
	private  void addAsset( string assetName, UnityEngine.Object obj ){	
		// The key uses the object's actual runtime type, so one name can hold one entry per type.
		string key = obj.GetType().ToString();
		string assetKeyName = assetName + key;
		if( assetPool.ContainsKey(assetKeyName))
		{
			return;
		}
		
		assetPool.Add( assetKeyName, obj);
	}
	
	/// <summary>
	/// アセットの解放
	/// </summary>
	/// <param name="assetKeyName">Asset key name.</param>
	private void removeAsset( string assetKeyName ){
		
		if( !assetPool.ContainsKey( assetKeyName ) ) {return;}
		
		// Unloads the asset memory before dropping the pool entry; later readers of the object
		// must not reuse it.
		Resources.UnloadAsset( assetPool[assetKeyName] );
		assetPool[assetKeyName] = null;
		assetPool.Remove ( assetKeyName );
	}
	
	public IEnumerator resetupAllShader() {
		if(shaderBundle != null){
			shaderBundle.Unload(true);
			shaderBundle = null;
		}
		yield return StartCoroutine(setupShader("CommonShader.unity3d"));
	}
	public void unloadShader() {
		if(shaderBundle == null){
			return;
		}
		shaderBundle.Unload(true);
		shaderBundle = null;
	}
	/// <summary>
	/// Levels 0 and 1 skip shader setup, and it runs at most once until isShaderSetup is reset.
	/// </summary>
	private IEnumerator setupAllShader(){
		if( Application.loadedLevel == 0 )yield break;
		if( Application.loadedLevel == 1 )yield break;
		if( isShaderSetup )yield break;

		yield return StartCoroutine(setupShader("CommonShader.unity3d"));

	}
	private IEnumerator setupShader( string path ){
		// With no shader file, dlcVersion is set to 0 so the saved version no longer claims the
		// content is present.
		if(!System.IO.File.Exists( GlobalDefine.dlcSavePath + "/" +path )){
			Debug.LogWarning("Not Found Shader File:" + GlobalDefine.dlcSavePath + "/" +path);
			isShaderSetup = false;
			SaveManager saveMng = SaveManager.instance;
			saveMng.versionData.dlcVersion = 0;
			yield break;
		}
		isShaderSetup = true;
		yield return StartCoroutine(setupShader(GlobalDefine.localShaderFilePath + "/" + path,0));
	}
	private IEnumerator setupShader( string url,int version ){
		// LoadFromCacheOrDownload needs the cache system ready first.
		while (!Caching.ready){
			yield return 0;
		}
		WWW www = WWW.LoadFromCacheOrDownload(url,version);
		yield return www;

		shaderBundle = www.assetBundle;
		// Loads every shader in the bundle and warms them so the first draw with each shader does
		// not stall.
		shaderBundle.LoadAll();
		Shader.WarmupAllShaders();
	}
	#endregion

}
