/*
 * When this GameObject is destroyed, unloads bundleRef's asset bundle together with its loaded
 * objects and disposes its WWW; a null bundleRef, WWW or bundle skips both.
 */
using UnityEngine;

public class AssetBundleAutoUnloader : MonoBehaviour
{
	private AssetBundleRef m_BundleRef;
	
	public AssetBundleRef bundleRef {
		get {
			return m_BundleRef;
		}
		set {
			m_BundleRef = value;
		}
	}
	
	void OnDestroy()
	{
		if (m_BundleRef == null) {
			return;
		}
		
		if (m_BundleRef.www == null) {
			return;
		}

		if (m_BundleRef.www.assetBundle == null) {
			return;
		}

		m_BundleRef.www.assetBundle.Unload(true);
		m_BundleRef.www.Dispose();
	}
}
