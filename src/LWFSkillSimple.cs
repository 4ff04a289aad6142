/*
 * Wraps one LWF movie used as a battle skill effect. load() or loadToCache() resolves the data
 * path, binds the camera and sound, and loads the movie; the path gets a Resources root prefix, or
 * an AssetBundle loader is used when DLC is on. play() then starts the movie from the "start"
 * label at a time-scaled frame rate. Handlers named lwfEvent_ are movie event entry points that
 * nothing here calls directly: they play number effects registered through the set methods, and
 * they play the sound while keeping its clip name in the battle controller's shared playingSE
 * list, so a clip already listed is not started again. isPlaying stays true until the movie and
 * every registered number effect have stopped.
 */
using UnityEngine;

using calvonor.lwfEx;

public class LWFSkillSimple : LWFObjectEx {
	public int 				m_LWFCameraIndex;
	/// <summary>
	/// Set only at the end of load(); play() and every sound path read it, so load() must run
	/// before play().
	/// </summary>
	protected BattleFieldController	m_BattleController;
	
	// このスキルが持つSEデータ
	protected AudioSource		m_SE;
	/// <summary>
	/// True only while this instance has its clip name in playingSE. Finish and OnDestroy check it
	/// to decide whether to remove that name, so only the instance that added a name removes it.
	/// </summary>
	protected bool				m_IsPlayingSE;
	
	// こいつらは別のスキルから再生
	protected BattleEffectSimple	m_DamageNum = null;
	protected BattleEffectSimple	m_UpNum = null;
	protected BattleEffectSimple	m_DownNum = null;
	protected BattleEffectSimple	m_HpUpNum = null;
	protected BattleEffectSimple	m_HpDownNum = null;
	
	public bool	isPlayingDamage{
		get{ return m_DamageNum != null ? m_DamageNum.isPlaying : false; }
	}
	
	public bool isPlayingUp{
		get{ return m_UpNum != null ? m_UpNum.isPlaying : false; }
	}
	
	public bool isPlayingDown{
		get{ return m_DownNum != null ? m_DownNum.isPlaying : false; }
	}
	
	public bool isHpPlayingUp{
		get{ return m_HpUpNum != null ? m_HpUpNum.isPlaying : false; }
	}
	
	public bool isHpPlayingDown{
		get{ return m_HpDownNum != null ? m_HpDownNum.isPlaying : false; }
	}
	
	/// <summary>
	/// Finds the scene's GameObjectCache on every read and checks for an entry keyed by the current
	/// lwfName, which is the unprefixed name loadToCache registers.
	/// </summary>
	public bool	isCached{
		get{
			GameObjectCache	cache = FindObjectOfType<GameObjectCache>();
			string	name = lwfName;
			return cache.findObject( name ) != null;
		}
	}
	
	// 演出の再生状態取得
	// このスクリプトの演出(ダメージ数値とか)は、演出を作ったスクリプトの方から読まれる
	public bool	isPlaying {
		// Example: if the movie has stopped but the damage number is still playing, this is true,
		// so callers that wait on isPlaying outlast the numbers.
		get{ return rootMovie.playing || isPlayingDamage || isPlayingUp || isPlayingDown || isHpPlayingUp || isHpPlayingDown; }
	}
	
	// 必ずAwakeで行わなければならない
	// AssetBundle周りの作業
	protected override void Awake(){
		// DLC有効なら、AssetBundle有効に
		isAssetBundle = GlobalDefine.enableDLC;
		// When DLC is enabled, movie bytes are read by filename through loadFromAssetBundle
		// instead of the default path; the delegate is assigned before base.Awake() is called.
		if( isAssetBundle ) {
			// LWFをAssetBundleから読み込む処理
			m_LwfDataLoader = delegate( string filename ){
				TextAsset	asset = loadFromAssetBundle( filename, typeof(TextAsset) ) as TextAsset;
				
				if( asset == null ){
					Debug.LogError( string.Format( "AssetBundle can't load [{0}]",filename ) );
				}
				return asset.bytes;
			};
		}
		
		base.Awake();
	}
	
	// Destoroy時
	// 別のスクリプトから生成したものを破棄
	// こいつが再生中は消えなさそうだが、そっちで削除した場合はそれで消しておく
	public override void OnDestroy(){
		// Base teardown runs first. Then every number effect registered through the set methods is
		// destroyed along with this object, even one still playing, and a clip name this instance
		// put in playingSE is released so the clip can be played again.
		base.OnDestroy();
		
		if( m_DamageNum != null ) {
			Destroy( m_DamageNum.gameObject );
		}
		if( m_UpNum != null ) {
			Destroy( m_UpNum.gameObject );
		}
		if( m_DownNum != null ) {
			Destroy( m_DownNum.gameObject );
		}
		if( m_HpUpNum != null ) {
			Destroy( m_HpUpNum.gameObject );
		}
		if( m_HpDownNum != null ) {
			Destroy( m_HpDownNum.gameObject );
		}
		
		if( m_IsPlayingSE ) {
			m_BattleController.playingSE.Remove( m_SE.clip.name );
			m_IsPlayingSE = false;
		}
	}
	
	// キャッシュに登録する作業
	public void	loadToCache(){
		// 既にキャッシュにある場合は消す
		if( isCached ) {
			// A copy with the same name is already cached, so this duplicate destroys itself and
			// registers nothing.
			Destroy( this.gameObject );
			return;
		}
		
		GameObjectCache	cache = FindObjectOfType<GameObjectCache>();
		// Captured before the root prefix is added below, so the cache key and the object name
		// stay the unprefixed lwfName that isCached looks up.
		string name = lwfName;

		// 即時再生じゃない場合、Resourcesの読み取りにRootを突っ込んでおく
		if( lwfName.IndexOf( BattleDefine.SKILL_LWF_ROOT_PATH ) != 0 && !isAssetBundle ) {
			// IndexOf(...) != 0 means the name does not already start with the root path, so
			// loading again does not prefix twice; for example, "fire" becomes the root path +
			// "/fire". The texture path gets the same prefix, while AssetBundle mode keeps bare
			// names.
			lwfName = BattleDefine.SKILL_LWF_ROOT_PATH + "/" + lwfName;
			texturePath = BattleDefine.SKILL_LWF_ROOT_PATH + "/" + texturePath;
		}
		
		setupCamera();
		setupSE();
		
		// The DLC flag is read again here, and the AssetBundle loader is set up as in Awake,
		// before loadLWF reads the data.
		isAssetBundle = GlobalDefine.enableDLC;
		if( isAssetBundle ) {
			// LWFをAssetBundleから読み込む処理
			m_LwfDataLoader = delegate( string filename ){
				TextAsset	asset = loadFromAssetBundle( filename, typeof(TextAsset) ) as TextAsset;

				if( asset == null ){
					Debug.LogError( string.Format( "AssetBundle can't load [{0}]",filename ) );
				}
				return asset.bytes;
			};
		}
		
		loadLWF();
		
		// The cached copy is parked inactive as a child of the cache object and registered under
		// the unprefixed name.
		gameObject.SetActive ( false );
		this.name = name;
		this.transform.parent = cache.transform;
		cache.addCache ( name, gameObject );
	}
	
	
	/// <summary>
	/// Prepares an instance for play() in this order: the same path prefixing as loadToCache, sound
	/// and camera setup, movie load, input disabled, and finally the battle controller lookup that
	/// play() and the sound handlers need.
	/// </summary>
	public virtual void	load(){
		// 即時再生じゃない場合、Resourcesの読み取りにRootを突っ込んでおく
		if( lwfName.IndexOf( BattleDefine.SKILL_LWF_ROOT_PATH ) != 0 && !isAssetBundle ) {
			lwfName = BattleDefine.SKILL_LWF_ROOT_PATH + "/" + lwfName;
			texturePath = BattleDefine.SKILL_LWF_ROOT_PATH + "/" + texturePath;
		}
		
		setupSE();
		setupCamera();
		
		isAssetBundle = GlobalDefine.enableDLC;
		
		loadLWF();
		
		this.setInteractive ( false );
		
		m_BattleController = BattleFieldController.getComponent();
	}
	
	// 演出で使う数値演出の登録
	public void	setDamage( BattleEffectSimple damage ){
		m_DamageNum = damage;
	}
	
	public void setUpNum( BattleEffectSimple num ){
		m_UpNum = num;
	}
	
	public void setDownNum( BattleEffectSimple num ){
		m_DownNum = num;
	}
	
	public void setHpUpNum( BattleEffectSimple num ){
		m_HpUpNum = num;
	}
	
	public void setHpDownNum( BattleEffectSimple num ){
		m_HpDownNum = num;
	}
	
	// 演出の再生
	public void	play(){
		// TimeScale
		lwf.SetFrameRate( m_BattleController.calcTimeScaleEffect ( lwf.frameRate ) );
		
		// The frame rate is rescaled from the movie's own rate by the battle time scale before
		// jumping to the "start" label; the playing-sound flag is then cleared for the new run.
		rootMovie.GotoAndPlay( "start" );
		
		m_IsPlayingSE = false;
	}
	
	// カメラの割り当て
	protected void setupCamera(){
		if( lwfCamera != null )	return;
		
		// A camera index of 2 looks up the object named "LWFCamera2"; a camera that is already
		// assigned is kept.
		lwfCamera = GameObject.Find( "LWFCamera" + m_LWFCameraIndex ).camera;
	}
	
	// SEの割り当て
	private void setupSE(){
		// Volume is taken from the saved sound settings once, at load time. Without an
		// AudioSource, lwfEvent_PlaySE returns before touching the shared list.
		m_SE = GetComponent<AudioSource>();
		if( m_SE != null ) {
			m_SE.volume = SaveManager.instance.soundSettingsData.seVolume;
		}
	}
	
	// 演出終了ギリギリに演出を壊す処理
	protected virtual void lwfEvent_Finish(){
		// Releases the clip name when the movie finishes so another effect can start the same
		// sound; subclasses override this and call the base first.
		if( m_IsPlayingSE ) {
			m_BattleController.playingSE.Remove( m_SE.clip.name );
			m_IsPlayingSE = false;
		}
	}
	
	// ダメージ演出
	protected void lwfEvent_PlayBattleNumA(){
		// Each number handler plays its registered effect only if one was set, so a movie event
		// without a matching registration does nothing.
		if( m_DamageNum != null ) {
			m_DamageNum.play();
		}
	}
	
	// 攻撃力上がった演出
	protected void lwfEvent_PlayBattleNumB(){
		if( m_UpNum != null ) {
			m_UpNum.play();
		}
	}
	
	// 攻撃力下がった演出
	protected void lwfEvent_PlayBattleNumC(){
		if( m_DownNum != null ) {
			m_DownNum.play();
		}
	}
	
	// HP上がった演出
	protected void lwfEvent_PlayBattleNumD()	{
		if( m_HpUpNum != null ) {
			m_HpUpNum.play();
		}
	}
	
	// HP下がった演出
	protected void lwfEvent_PlayBattleNumE(){
		if( m_HpDownNum != null ) {
			m_HpDownNum.play();
		}
	}
	
	// SE演出
	protected void lwfEvent_PlaySE(){
		if( m_SE == null )	return;
		
		// 既に同じSEが再生中の場合は再生しない
		if( m_BattleController.playingSE.Contains( m_SE.clip.name ) )	return;
		
		// The clip name is listed before Play, so any other effect sharing this battle controller
		// skips the same clip until Finish or OnDestroy removes the name.
		m_BattleController.playingSE.Add ( m_SE.clip.name );
		m_IsPlayingSE = true;
		
		m_SE.Play();
	}
}
