/*
 * Death effect. On Start, the scene instance puts one loaded, inactive clone into the
 * GameObjectCache under lwfName unless that key is already filled. The PlaySE event plays the
 * sound only if its clip name is not yet in the controller's playingSE collection, and adds the
 * name so overlapping deaths do not stack the same sound. play and OnDestroy remove the name
 * again, but only if this instance added it. The HideIcon event resets the character's activation
 * icon.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;

public class BattleEffectDead : LWFObjectEx {
	public int m_LWFCameraIndex;
	
	private BattleChara m_Chara;
	private BattleFieldController m_BattleController;
	public BattleFieldController battleConttoller {
		set { m_BattleController = value; }
	}

	private bool m_IsPlayingSE;

	protected void Start() {
		var cache = FindObjectOfType<GameObjectCache>();
		if(cache.findObject(lwfName) != null) return;
		var bde = cloneAndLoad();
		bde.gameObject.SetActive(false);
		bde.transform.parent = cache.transform;
		audio.volume = SingletonMono<SaveManager>.instance.soundSettingsData.seVolume;
		cache.addCache(lwfName, bde.gameObject);
	}

	/// <summary>
	/// Releases the clip name this instance registered, so later deaths can play the sound again.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();
		if (m_IsPlayingSE) {
			m_BattleController.playingSE.Remove(audio.clip.name);
		}
	}

	/// <summary>
	/// The clone is activated, then gets its camera, then loads its movie; the camera is set before
	/// the movie is loaded.
	/// </summary>
	public virtual BattleEffectDead cloneAndLoad() {
		var ef = (Instantiate(gameObject) as GameObject).GetComponent<BattleEffectDead>();
		ef.gameObject.SetActive(true);
		ef.setupCamera();
		ef.loadLWF();
		return ef;
	}

	public bool isPlaying {
		get { return rootMovie.playing; }
	}
	
	/// <summary>
	/// If this instance is still holding a clip name from an earlier play, the name is released
	/// before restarting. A controller must be assigned through battleConttoller before play or the
	/// PlaySE event reaches the playingSE lookup.
	/// </summary>
	public void play(BattleChara chara) {
		m_Chara = chara;
		if (m_IsPlayingSE) {
			m_BattleController.playingSE.Remove(audio.clip.name);
		}
		m_IsPlayingSE = false;
		rootMovie.GotoAndPlay("start");
		setInteractive(false);
	}

	/// <summary>
	/// Keeps any camera already assigned; otherwise it finds the object named "LWFCamera" plus the
	/// index, for example "LWFCamera2" for index 2.
	/// </summary>
	protected void setupCamera() {
		if (lwfCamera != null) return;
		lwfCamera = GameObject.Find("LWFCamera" + m_LWFCameraIndex).camera;
	}

	void lwfEvent_HideIcon() {
		if (m_Chara != null) {
			m_Chara.resetActivateIcon();
		}
	}

	void lwfEvent_PlaySE() {
		if (m_BattleController.playingSE.Contains(audio.clip.name) == true) return;
		m_BattleController.playingSE.Add(audio.clip.name);
		audio.Play();
		m_IsPlayingSE = true;
	}
}
