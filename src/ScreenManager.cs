/*
 * Singleton back stack of scenes. Each entry holds names of methods to send to a target when that
 * scene is reached again, and a separate one-shot method list takes priority. setPreScene pushes
 * an entry. moveToBack loads the top scene with a fade-out, or pops it if it is already loaded.
 * startEvents delivers whichever pending messages apply.
 */
using UnityEngine;
using System.Collections.Generic;
using calvonor;

public class ScreenManager : SingletonMono<ScreenManager> {

	[System.Serializable]
	public class PreScene {
		public GlobalDefine.Scene scene;
		public List<string> methodNameList;
	}
	private List<string>  m_MethodNameList;
	private List<PreScene> m_History;

	public List<string> methodNameList {
		get { return m_MethodNameList; }
		set { m_MethodNameList = value; }
	}
	public List<PreScene> history {
		get { return m_History; }
	}

	//================================================================================
	// virtual methods
	//================================================================================
	protected override void initializeSingleton () {
		methodNameList = new List<string>();
		m_History = new List<PreScene> ();
	}
	
	//================================================================================
	// public methods
	//================================================================================
	public void moveToBack ()
	{
		if (m_History.Count == 0) {
			throw new UnityException("History is Nothing");
		}
		var index = m_History.Count - 1;
		// Compares by casting the loaded build index to Scene, so Scene values must equal build
		// indices.
		if (m_History[index].scene != (GlobalDefine.Scene)Application.loadedLevel) {
			ApplicationWrapper.instance.loadLevelWithFadeOut (m_History[index].scene);
		} else {
			// The top entry is already the current scene, so it is dropped without loading; a
			// further call targets the entry below.
			m_History.Remove(m_History[index]);
		}
	}
	
	public void setPreScene (GlobalDefine.Scene i_Scene, List<string> i_MethodNameList)
	{
		var preScene = new PreScene();
		preScene.scene = i_Scene;
		preScene.methodNameList = i_MethodNameList;
		m_History.Add (preScene);
	}

	public void startEvents (GameObject i_Target)
	{
		// When one-shot names are pending they are sent and cleared, and the history is left
		// untouched this time.
		if (methodNameList.Count > 0) {
			for (int i=0; i<methodNameList.Count; ++i) {
				// SendMessage with default options logs an error if no component on the target has
				// this method.
				i_Target.SendMessage (methodNameList[i]);
			}
			methodNameList.Clear ();
		} else {
			if (m_History.Count == 0) {
				return;
			}
			var index = m_History.Count - 1;
			if (Application.loadedLevel != (int)m_History[index].scene) {
				// The top entry does not match the loaded level, so the whole history is discarded
				// rather than just that entry.
				m_History.Clear ();
				return;
			}
			for (int i=0; i<m_History[index].methodNameList.Count; ++i) {
				i_Target.SendMessage (m_History[index].methodNameList[i]);
			}
			// Popped after delivery so each entry's messages are sent once.
			m_History.Remove (m_History[index]);
		}
	}

	public void clearAllEvent ()
	{
		methodNameList.Clear ();
		m_History.Clear ();
	}

}
