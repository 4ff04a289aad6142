/*
 * Mana effect. On Start, the scene instance caches one loaded, inactive clone under lwfName unless
 * one is already there. setManaObject gives the object that the ShowIcon event activates and the
 * HideIcon event deactivates. Either event does nothing while no object is set.
 */
using UnityEngine;
using calvonor.lwfEx;

public class BattleEffectMana : LWFObjectEx {
	public int m_LWFCameraIndex;
	
	private GameObject m_Mana;

	protected void Start() {
		var cache = FindObjectOfType<GameObjectCache>();
		if(cache.findObject(lwfName) != null) return;
		var bde = cloneAndLoad();
		bde.gameObject.SetActive(false);
		bde.transform.parent = cache.transform;
		cache.addCache(lwfName, bde.gameObject);
	}

	/// <summary>
	/// The clone is activated and given its camera before its movie is loaded.
	/// </summary>
	public BattleEffectMana cloneAndLoad() {
		var ef = (Instantiate(gameObject) as GameObject).GetComponent<BattleEffectMana>();
		ef.gameObject.SetActive(true);
		ef.setupCamera();
		ef.loadLWF();
		return ef;
	}

	public bool isPlaying {
		get { return rootMovie.playing; }
	}
	
	public void play() {
		rootMovie.GotoAndPlay("start");
	}

	public void setManaObject(GameObject mana) {
		m_Mana = mana;
	}

	/// <summary>
	/// Keeps an existing camera; otherwise it looks up "LWFCamera" plus m_LWFCameraIndex by name.
	/// </summary>
	protected void setupCamera() {
		if (lwfCamera != null) return;
		lwfCamera = GameObject.Find("LWFCamera" + m_LWFCameraIndex).camera;
	}

	void lwfEvent_ShowIcon() {
		if (m_Mana != null) {
			m_Mana.SetActive(true);
		}
	}

	void lwfEvent_HideIcon() {
		if (m_Mana != null) {
			m_Mana.SetActive(false);
		}
	}
}
