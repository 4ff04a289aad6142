/*
 * Points the UIAtlas on this object at a replacement prefab loaded from Resources, at Awake and
 * whenever fitAtlasToResolution is called again. The path is built from the object name and
 * GlobalDefine.resolutionPath.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour {

	public bool m_IsSwitchDirectory = false;
	public string m_SwitchDirectoryPath = string.Empty;

	void Awake()
	{
		fitAtlasToResolution();
	}

	public void fitAtlasToResolution()
	{
		UIAtlas atlas = GetComponent<UIAtlas>();
		string path;
		if (isSwitchDirectory) {
			// For example, directory UI, resolution HD and object Icons give UI/HD/Icons.
			path = m_SwitchDirectoryPath+"/"+GlobalDefine.resolutionPath+"/"+gameObject.name;
		} else {
			// With the same names this gives IconsHD: the suffix is appended directly, with no
			// separator.
			path = gameObject.name + GlobalDefine.resolutionPath;
		}

		GameObject sprite = Resources.Load(path, typeof(GameObject)) as GameObject;
		if (sprite == null) {
			Debug.LogError("Replacement GameObject is null : " + path);
		}
		atlas.replacement = sprite.GetComponent<UIAtlas>();
		if (atlas.replacement == null) {
			Debug.LogError ("Replacement Atlas is null : "+path);
		}
	}

	public bool isSwitchDirectory {
		get {
			return m_IsSwitchDirectory;
		}
		set {
			m_IsSwitchDirectory = value;
		}
	}

	public string switchDirectoryPath {
		get {
			return m_SwitchDirectoryPath;
		}
		set {
			m_SwitchDirectoryPath = value;
		}
	}

}
