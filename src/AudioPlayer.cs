/*
 * Manages every sound on its GameObject by creating one AudioSource per non-null clip in BGMList,
 * SEList and VoiceList, then finding those sources again by clip name or clip reference. The setup
 * coroutine must finish before playback. It may swap BGMList for a clip loaded from an asset
 * bundle, builds the sources, picks the first BGM as current and copies volumes from the saved
 * sound settings. Each play call applies the cached per-category volume, so a source faded to zero
 * comes back at its category level. All fades share m_FadeDuration, which the running fade
 * coroutines read every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioPlayer : MonoBehaviour
{
	public enum SoundType
	{
		BGM		= 0,
		SE		= 1,
		VOICE	= 2,
	}

	/// <summary>
	/// Clips assigned in the Inspector; loadBGMAssetBundle may replace BGMList before the sources
	/// are built.
	/// </summary>
	public	AudioClip[]	BGMList;
	public	AudioClip[]	SEList;
	public	AudioClip[]	VoiceList;

	private	string		myName			= "AudioPlayer";
	/// <summary>
	/// Holds one source per non-null clip, in BGM, SE, Voice order. Name lookups return the
	/// earliest match, so a BGM and an SE that share a clip name resolve to the BGM source.
	/// </summary>
	private List<AudioSource> m_SoundList;
	private	AudioSource	m_CurrentBGM		= null;
	private SoundSettingsData m_UserSettingsData	= null;

	/// <summary>
	/// Per-category volumes cached from the settings. Playback reads these fields rather than the
	/// settings object, so they follow the settings only after changeBGMVolume, changeSEVolume or
	/// changeVoiceVolume is called.
	/// </summary>
	private float		bgmVolume;
	private float		seVolume;
	private float		voiceVolume;

	/// <summary>
	/// Shared by all fade coroutines; setting it for a new fade also changes the rate of any fade
	/// already running.
	/// </summary>
	private float		m_FadeDuration	= 0.5f;

	public	AudioSource						currentBGM
	{
		get{ return m_CurrentBGM; }
	}
	public	SoundSettingsData				settings
	{
		get{ return m_UserSettingsData; }
	}

	//--------------------------------------------------------------
	// 初期化
	//--------------------------------------------------------------
	public static AudioPlayer findComponent()
	{
		return FindObjectOfType<AudioPlayer>();
	}


	void Awake()
	{
		gameObject.name				= myName;
		// Fixes the mixer output rate at 44100 Hz.
		AudioSettings.outputSampleRate = 44100;

		// Starts empty, so lookups made before setup find nothing.
		m_SoundList					= new List<AudioSource>();
	}

	/// <summary>
	/// Order matters here. The bundle must load before createSoundList so that a downloaded BGM
	/// gets a source. Settings must be read before the volume calls, which dereference settings and
	/// look up sources by clip.
	/// </summary>
	public IEnumerator setup( int bgmId, GlobalDefine.Scene scene )
	{
		yield return StartCoroutine( loadBGMAssetBundle( bgmId ) );
		
		createSoundList();
		setCurrentBGM();

		m_UserSettingsData		= SaveManager.instance.soundSettingsData;
		bgmVolume				= settings.bgmVolume;
		seVolume				= settings.seVolume;
		voiceVolume				= settings.voiceVolume;

		changeBGMVolume();
		changeSEVolume();
		changeVoiceVolume();
	}
	//--------------------------------------------------------------
	// カレントBGM設定
	//--------------------------------------------------------------
	public void setCurrentBGM()
	{
		if(BGMList.Length == 0)
		{
			return;
		}
		if(BGMList[0] == null)
		{
			return;
		}

		// Throws if no source holds that clip, so createSoundList must have run first.
		m_CurrentBGM			= findAudioFromAudioClip(BGMList[0]);
	}
	//--------------------------------------------------------------
	// AssetBundleの読み込み
	//--------------------------------------------------------------
	IEnumerator loadBGMAssetBundle( int bgmId )
	{
		// The loaded scene's build index is cast straight to GlobalDefine.Scene, so the enum
		// values must match the build order.
		var scene		= (GlobalDefine.Scene)Application.loadedLevel;
		var dlcPath		= GlobalDefine.dlcLoadPath;

		AssetBundleRef bundleRef	= null;
		// Only BATTLE, BATTLE_FIELD and FARM load a bundle. The listed scenes and any unlisted
		// value leave bundleRef null and keep the Inspector clips.
		switch( scene )
		{
		case GlobalDefine.Scene.TITLE:
		case GlobalDefine.Scene.TUTORIAL:
		case GlobalDefine.Scene.HOME:
		case GlobalDefine.Scene.CHARA:
		case GlobalDefine.Scene.SHOP:
		case GlobalDefine.Scene.BATTLE_RESULT:
		case GlobalDefine.Scene.ETC:
		case GlobalDefine.Scene.GACHA:
			break;
			

		case GlobalDefine.Scene.BATTLE:
			bundleRef					= new AssetBundleRef( dlcPath, "Sound_map_field", 30f );
			break;

		case GlobalDefine.Scene.BATTLE_FIELD:
			// bgmId is zero-padded to four digits; for example, 12 gives Sound_battle0012.
			bundleRef					= new AssetBundleRef( dlcPath, string.Format("Sound_battle{0:D4}",bgmId), 30f );
			break;

		case GlobalDefine.Scene.FARM:
			bundleRef					= new AssetBundleRef( dlcPath, "Sound_farm", 30f );
			break;
		}

		if( bundleRef == null )
		{
			yield break;
		}

		// ダウンロード
		yield return StartCoroutine( bundleRef.downloadAssetBundle() );

		if( bundleRef.www == null )
		{
			yield break;
		}

		if(bundleRef.www.assetBundle == null )
		{
			yield break;
		}

		var bgm		= bundleRef.www.assetBundle.mainAsset as AudioClip;


		// アンロードコンポーネントを付与
		var autoUnloader		= this.gameObject.AddComponent<AssetBundleAutoUnloader>();
		autoUnloader.bundleRef	= bundleRef;

		if( bgm == null )
		{
			yield break;
		}


		var bgmList				= new List<AudioClip>();
		bgmList.Add( bgm );

		// Replaces all Inspector BGM clips with the single downloaded clip, which setCurrentBGM
		// then picks as BGMList[0].
		BGMList					= bgmList.ToArray();
	}
	
	//--------------------------------------------------------------
	// 再生
	//--------------------------------------------------------------
	public void playBGM( string soundName, bool isLoop = true )
	{
		try
		{
			playSound(soundName, SoundType.BGM, isLoop);
		}
		catch( UnityException e)
		{
			Debug.LogError (e);
		}
	}
	/// <summary>
	/// Replays the current BGM by its clip name; through playSound, every other source whose clip
	/// shares that name plays as well.
	/// </summary>
	public void playBGM( bool isLoop = true )
	{
		try
		{
			if( m_CurrentBGM == null )
			{
				throw new UnityException( "BGM Not Found" );
			}
			playSound( m_CurrentBGM.clip.name, SoundType.BGM, isLoop );
		}
		catch( UnityException e)
		{
			Debug.LogError (e);
		}
	}
	public void playBGMWithFade( string soundName, bool isLoop = true, float fadeDuration = 0.5f )
	{
		try
		{
			playSoundWithFade(soundName, SoundType.BGM, isLoop, fadeDuration);
		}
		catch( UnityException e)
		{
			Debug.LogError (e);
		}
	}
	public void playBGMWithFade( bool isLoop = true, float fadeDuration = 0.5f )
	{
		try
		{
			if( m_CurrentBGM == null )
			{
				throw new UnityException( "BGM Not Found" );
			}
			playSoundWithFade( m_CurrentBGM.clip.name, SoundType.BGM, isLoop, fadeDuration );
		}
		catch( UnityException e)
		{
			Debug.LogError( e );
		}
	}
	public void playSE( string soundName, bool isLoop = false )
	{
		try
		{
			playSound(soundName, SoundType.SE, isLoop);
		}
		catch( UnityException e)
		{
			Debug.LogError (e);
		}
	}



	public void playSEWithFade( string soundName, bool isLoop = false, float fadeDuration = 0.5f )
	{
		playSoundWithFade(soundName, SoundType.SE, isLoop, fadeDuration);
	}
	public void playVoice( string soundName, bool isLoop = false )
	{
		playSound(soundName, SoundType.VOICE, isLoop);
	}
	public void playVoiceWithFade( string soundName, bool isLoop = false, float fadeDuration = 0.5f )
	{
		playSoundWithFade(soundName, SoundType.VOICE, isLoop, fadeDuration);
	}

	//--------------------------------------------------------------
	// 停止
	//--------------------------------------------------------------
	public void stopSound( string soundName )
	{
		// Stops only the first source with that clip name; an unknown name throws, and nothing
		// here catches it.
		var audio		= findAudioFromName(soundName);
		audio.Stop();
	}
	public void stopSoundWithFade( string soundName, float fadeDuration = 0.5f )
	{
		var audio			= findAudioFromName( soundName );
		m_FadeDuration		= fadeDuration;
		StartCoroutine( fadeOutSound( audio ) );
	}
	public void stopCurrentBGM()
	{
		// currentBGM stays null until setup or a BGM play call sets it.
		currentBGM.Stop();
	}
	public void pauseCurrentBGM()
	{
		currentBGM.Pause();
	}
	public void resumeCurrentBGM()
	{
		currentBGM.Play();
	}
	public void stopCurrentBGMWithFade( float fadeDuration = 0.5f )
	{
		m_FadeDuration		= fadeDuration;
		StartCoroutine( fadeOutSound( currentBGM ) );
	}


	public void adjustCurrentBGMVolume()
	{

		if( currentBGM == null )
		{
			return;
		}

		// Steps down by 0.1 above 0.2 and by 0.05 at or below it; for example, 0.35 goes to 0.25,
		// then 0.15, then 0.10.
		if( currentBGM.volume > 0.2f )
		{
			currentBGM.volume -= (0.1f);
		}
		else
		{
			currentBGM.volume -= (0.05f);
		}
	}

	//--------------------------------------------------------------
	// 音量調整
	//--------------------------------------------------------------
	public void changeBGMVolume()
	{
		// Re-reads the setting into the cache used by later play calls, and applies it right away
		// to the sources of this category.
		bgmVolume	= settings.bgmVolume;
		changeVolume( bgmVolume, SoundType.BGM );
	}
	public void changeSEVolume()
	{
		seVolume	= settings.seVolume;
		changeVolume( seVolume, SoundType.SE );
	}
	public void changeVoiceVolume()
	{
		voiceVolume		= settings.voiceVolume;
		changeVolume( voiceVolume, SoundType.VOICE );
	}


	//--------------------------------------------------------------
	// 検索
	//--------------------------------------------------------------
	public AudioSource findAudioFromName(string audioName)
	{
		// Returns the first match in BGM, SE, Voice order, and throws UnityException when nothing
		// matches.
		foreach(var sound in m_SoundList)
		{ 
			if (sound == null)
			{
				continue;
			}

			if(sound.clip == null)
			{ 
				continue;
			}

			if(sound.clip.name == audioName)
			{ 
				return sound;
			}
		}

		throw new UnityException("Not Found Audio :" + audioName);
	}

	/// <summary>
	/// Unlike findAudioFromName, this never throws; an unknown name yields an empty list.
	/// </summary>
	public List<AudioSource> findAudioListFromName(string audioName)
	{
		List<AudioSource> list = new List<AudioSource>();

		foreach (var sound in m_SoundList)
		{ 
			if (sound == null)
			{
				continue;
			}

			if (sound.clip == null)
			{ 
				continue;
			}

			if (sound.clip.name == audioName)
			{ 
				list.Add (sound);
			}
		}

		return list;
	}

	public AudioSource findAudioFromAudioClip( AudioClip clip )
	{
		foreach(var sound in m_SoundList)
		{ 
			if (sound == null)
			{
				continue;
			}
			
			if(sound.clip == null)
			{ 
				continue;
			}
			
			if( sound.clip == clip )
			{ 
				return sound;
			}
		}
		
		throw new UnityException("Not Found Audio :" + clip.name);
	}

	public AudioSource findBGMFromName(string audioName)
	{
		// The name must appear in BGMList or UnityException is thrown; the returned source itself
		// comes from findAudioFromName, which searches all categories.
		foreach(var bgm in BGMList)
		{ 
			if(bgm == null)
			{
				continue;
			}

			if(bgm.name == audioName)
			{ 
				return findAudioFromName(audioName);
			}
		}

		throw new UnityException("Not Found BGM :" + audioName);
	}

	public AudioSource findSEFromName(string audioName)
	{
		foreach(var se in SEList)
		{ 
			if(se == null)
			{
				continue;
			}

			if(se.name == audioName)
			{ 
				return findAudioFromName(audioName);
			}
		}
		
		throw new UnityException("Not Found SE :" + audioName);
	}

	public AudioSource findVoiceFromName(string audioName)
	{
		foreach(var voice in VoiceList)
		{ 
			if(voice == null)
			{
				continue;
			}

			if(voice.name == audioName)
			{ 
				return findAudioFromName(audioName);
			}
		}
		
		throw new UnityException("Not Found Voice :" + audioName);
	}

	//--------------------------------------------------------------
	// AudioSourceを追加
	//--------------------------------------------------------------
	private void createSoundList()
	{
		// Rebuilds the list from the current arrays. A clip listed twice gets two sources, which
		// is how one voice name can become the stereo pair handled in playSound.
		m_SoundList = new List<AudioSource>();
		
		List<AudioClip> clips = new List<AudioClip>();
		clips.AddRange(BGMList);
		clips.AddRange(SEList);
		clips.AddRange(VoiceList);

		foreach(var clip in clips)
		{
			if(clip == null)
			{ 
				continue;
			}

			var audio		= gameObject.AddComponent<AudioSource>();
			audio.clip		= clip;
			m_SoundList.Add(audio);
		}
	}

	public void playSound( string soundName, SoundType type, bool isLoop = false )
	{
		// Plays every source whose clip has this name, not just the first. An unknown name plays
		// nothing and throws nothing. For BGM, the first match also becomes the current BGM.
		var list		= new List<AudioSource>();
		var volume		= 1.0f;
		switch( type )
		{
		case SoundType.BGM:
			list		= findAudioListFromName(soundName);
			volume		= bgmVolume;
			if( list.Count > 0 ) m_CurrentBGM = list[0];
			break;
		case SoundType.SE:
			list		= findAudioListFromName(soundName);
			volume		= seVolume;
			break;
		case SoundType.VOICE:
			list		= findAudioListFromName(soundName);
			// With two or more matches, the first source is panned fully right and the second
			// fully left, and any others keep their pan. A single match is centred.
			if(list.Count > 1){
				list[0].pan	= 1.0f;
				list[1].pan	= -1.0f;
			} else {
				list[0].pan	=  0.0f;
			}
			volume		= voiceVolume;
			break;
		}

		foreach (var it in list)
		{
			// Loop and volume are set again on every play, which restores a source that a fade-out
			// left at zero.
			it.loop		= isLoop;
			it.volume	= volume;
			it.Play();
		}
	}

	/// <summary>
	/// Plays soundName1 once at its category volume, then starts soundName2 through playSound once
	/// the first has stopped.
	/// </summary>
	public IEnumerator playSound( string soundName1, SoundType type1, string soundName2, SoundType type2, bool isLoop )
	{
		// 鳴らしたい音があり、一度通常の音量で再生するため、再生が終わるまで待つ
		yield return StartCoroutine( playAndWaitSound( soundName1, type1 ) );
		
		// 音声
		playSound( soundName2, type2, isLoop );
	}

	/// <summary>
	/// Unlike playSound, this plays only the first match and requires the name to be in that
	/// category's own list; otherwise the find call throws before anything plays.
	/// </summary>
	private IEnumerator playAndWaitSound( string soundName, SoundType type )
	{
		AudioSource audio	= null;
		var volume			= 1.0f;
		switch( type )
		{
		case SoundType.BGM:
			volume		= bgmVolume;
			audio		= findBGMFromName(soundName);
			break;
		case SoundType.SE:
			volume		= seVolume;
			audio		= findSEFromName(soundName);
			break;
		case SoundType.VOICE:
			volume		= voiceVolume;
			audio		= findVoiceFromName(soundName);
			break;
		}

		audio.loop		= false;
		audio.volume	= volume;
		audio.Play();
		// Polls once per frame; a source that is stopped elsewhere also ends the wait.
		while( audio.isPlaying )
		{
			yield return 0;
		}
	}






	//--------------------------------------------------------------
	// 再生（フェード）
	//--------------------------------------------------------------
	public void playSoundWithFade( string soundName, SoundType type, bool isLoop = false, float fadeDuration = 0.5f )
	{
		AudioSource audio	= null;
		var volume			= 1.0f;
		switch( type )
		{
		case SoundType.BGM:
			// Only the first source with the name is faded in; an unknown name throws.
			audio			= findAudioFromName(soundName);
			volume			= bgmVolume;
			m_CurrentBGM	= audio;
			break;
		case SoundType.SE:
			audio			= findAudioFromName(soundName);
			volume			= seVolume;
			break;
		case SoundType.VOICE:
			audio			= findAudioFromName(soundName);
			volume			= voiceVolume;
			break;
		}

		audio.loop			= isLoop;
		// This volume becomes the fade-in target, which fadeInSound reads before it zeroes the
		// source.
		audio.volume		= volume;
		m_FadeDuration		= fadeDuration;
		StartCoroutine( fadeInSound( audio ) );
	}

	//--------------------------------------------------------------
	// 音量調整（詳細）
	//--------------------------------------------------------------
	private void changeVolume( float value, SoundType type )
	{
		// For each clip in the category, sets the volume on the first source holding that clip;
		// before createSoundList runs, that lookup throws.
		AudioSource audio		= null;
		switch( type )
		{
		case SoundType.BGM:
			foreach(var bgm in BGMList)
			{
				if( bgm == null )
				{
					continue;
				}
				audio		= findAudioFromAudioClip( bgm );
				if( audio == null )
				{
					continue;
				}
				audio.volume	= value;
			}			
			break;
		case SoundType.SE:
			foreach(var se in SEList)
			{
				if( se == null )
				{
					continue;
				}
				audio		= findAudioFromAudioClip( se );
				if( audio == null )
				{
					continue;
				}
				audio.volume	= value;
			}	
			break;
		case SoundType.VOICE:
			foreach(var voice in VoiceList)
			{
				if( voice == null )
				{
					continue;
				}
				audio		= findAudioFromAudioClip( voice );
				if( audio == null )
				{
					continue;
				}
				audio.volume	= value;
			}	
			break;
		}
	}

	//--------------------------------------------------------------
	// フェード処理
	//--------------------------------------------------------------
	private IEnumerator fadeOutSound( AudioSource audio )
	{
		if( audio == null )
		{
			yield break;
		}
		// Fades linearly from the current volume. With 1.0 and m_FadeDuration 0.5, the volume is
		// 0.6 after 0.2 s and reaches 0 after 0.5 s, when the source is stopped.
		float maxVolume		= audio.volume;
		float	timer		= m_FadeDuration;

		while( audio.isPlaying )
		{
			if( audio.volume <= 0	)
			{
				audio.Stop();
				yield break;
			}
			timer			-= Time.deltaTime;
			audio.volume	= (timer / m_FadeDuration) * maxVolume;
			yield return 0;
		}
	}
	private IEnumerator fadeInSound( AudioSource audio )
	{
		if( audio == null )
		{
			yield break;
		}
		// The target is the volume set before the call. With a target of 0.8 and a duration of
		// 0.5, the volume is 0.4 after 0.25 s and is clamped to 0.8 once reached.
		float maxVolume		= audio.volume;
		float	timer		= 0;

		audio.volume		= 0;
		audio.Play();
		// If a non-looping clip ends during the fade, the loop exits without reaching the target.
		while( audio.isPlaying )
		{
			if( audio.volume >= maxVolume )
			{
				audio.volume	= maxVolume;
				yield break;
			}
			timer			+= Time.deltaTime;
			audio.volume	= (timer / m_FadeDuration) * maxVolume;
			yield return 0;
		}
	}
}
