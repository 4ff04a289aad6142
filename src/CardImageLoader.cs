/*
 * Shows a card image taken from an AssetBundleManager pool on this object's UISprite. Each load
 * method stores the card id and image type and clears the loaded flag. It starts the coroutine
 * only when the object is active in the hierarchy; otherwise OnEnable starts it later. The
 * coroutine polls the pool every frame until an asset appears, then swaps in that asset's atlas
 * and a sprite named after the image type. OnDisable stops every coroutine, and because the flag
 * is still false, the next OnEnable starts the wait again.
 */
using UnityEngine;
using System.Collections;
using calvonor;

/// <summary>
/// カードのサムネイル画像をロードするクラス.
/// </summary>
public class CardImageLoader : MonoBehaviour
{
	/// <summary>
	/// ケージスプライト.
	/// </summary>
	private UISprite m_Sprite;

	/// <summary>
	/// カードのID.
	/// </summary>
	private int m_CardId; 

	/// <summary>
	/// 以前ロードされていたカードのID.
	/// </summary>
	private int m_OldCardId;

	/// <summary>
	/// イメージの種類.
	/// </summary>
	private AssetBundleManager.ImageType m_ImageType;

	/// <summary>
	/// ロード済みかどうか.
	/// </summary>
	private bool m_Loaded;

	/// <summary>
	/// デフォルトアトラス.
	/// </summary>
	public UIAtlas m_DefaultAtlas;

	/// <summary>
	/// ロード済みかどうかのフラグプロパティ.
	/// </summary>
	public bool isLoaded {
		get { return m_Loaded; }
	}

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		m_Sprite = GetComponent<UISprite>();
		// When no atlas is assigned in the inspector, m_DefaultAtlas falls back to whatever atlas
		// the sprite had at Awake, and the unload methods restore that atlas.
		m_Sprite.type = UISprite.Type.Simple;

		if (m_DefaultAtlas == null) {
			m_DefaultAtlas = m_Sprite.atlas;
		}

		m_Loaded = false;
	}

	/// <summary>
	/// Enable.
	/// </summary>
	private void OnEnable()
	{
		StartCoroutine(loadImageFromAssetBundle());
	}

	/// <summary>
	/// Disable.
	/// </summary>
	private void OnDisable()
	{
		cancel();
	}

	/// <summary>
	/// カードのイメージと枠の画像をロードする.
	/// </summary>
	/// <param name='i_CardId'>
	/// カードのプロフィール.
	/// </param>
	public void loadCardImage(int i_CardId)
	{
		// A repeated id is ignored. Both unload methods set m_CardId to 0, so the same card can be
		// loaded again after an unload.
		if (m_CardId == i_CardId) {
			return;
		}

		if (m_Sprite == null) {
			m_Sprite = GetComponent<UISprite>();
		}

		m_CardId = i_CardId;
		m_ImageType = AssetBundleManager.ImageType.Card;
		m_Loaded = false;

		// With the object inactive, the stored id and type wait here until OnEnable starts the
		// coroutine.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		
		StartCoroutine(loadImageFromAssetBundle());
	}

	/// <summary>
	/// カードの立ち絵画像をロードする.
	/// </summary>
	/// <param name='i_CardId'>
	/// カードのプロフィール.
	/// </param>
	public void loadWholeImage(int i_CardId)
	{
		if (m_CardId == i_CardId) {
			return;
		}

		if (m_Sprite == null) {
			m_Sprite = GetComponent<UISprite>();
		}

		m_CardId = i_CardId;
		m_ImageType = AssetBundleManager.ImageType.Pose;
		m_Loaded = false;

		if (!gameObject.activeInHierarchy) {
			return;
		}
		
		StartCoroutine(loadImageFromAssetBundle());
	}

	/// <summary>
	/// カードのアイコン画像をロードする.
	/// </summary>
	/// <param name='i_CardId'>
	/// カードのプロフィール.
	/// </param>
	public void loadIconImage(int i_CardId)
	{
		if (m_CardId == i_CardId) {
			return;
		}

		if (m_Sprite == null) {
			m_Sprite = GetComponent<UISprite>();
		}
				
        // Only the icon path puts the default atlas back before the new image arrives.
        m_Sprite.atlas = m_DefaultAtlas;
		m_CardId = i_CardId;
		m_ImageType = AssetBundleManager.ImageType.Icon;
		m_Loaded = false;

		if (!gameObject.activeInHierarchy) {
			return;
		}
		
		StartCoroutine(loadImageFromAssetBundle());
	}

	/// <summary>
	/// ロードされたイメージを破棄する.
	/// </summary>
	public void unloadWithAssetBundle()
	{
		if (m_Sprite == null) {
			return;
		}

		// Id 0 means no card is loaded, so there is no bundle to release.
		if (m_CardId == 0) {
			return;
		}

		m_Sprite.atlas = null;

		if (m_DefaultAtlas != null) {
			m_Sprite.atlas = m_DefaultAtlas;
		}

		//アセットバンドルも破棄する.
		AssetBundleManager.instance.unloadForCard(m_CardId, m_ImageType, typeof(GameObject), true);
		m_CardId = 0;	

		// The card id is already cleared before this, so an unload followed by a load of the same
		// card starts a fresh load.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// ロードされたイメージを破棄する.
	/// </summary>
	public void unload()
	{
		if (m_Sprite == null) {
			return;
		}
		
		m_Sprite.atlas = m_DefaultAtlas;
		m_CardId = 0;		
	}
	
	/// <summary>
	/// アセットバンドルから画像をロードする.
	/// </summary>
	private IEnumerator loadImageFromAssetBundle()
	{
		if (m_Loaded) {
			yield break;
		}

		// Id 0 is the empty state set by the unload methods, so there is nothing to wait for.
		if (m_CardId == 0) {
			yield break;
		}
		
		AssetBundleManager bundleManager = AssetBundleManager.instance;
		
		// The loop yields one frame at a time and never times out. It ends only when the pool
		// holds the asset or the coroutine is stopped.
		while ((GameObject)bundleManager.getAssetFromPoolForCard(m_CardId, m_ImageType, typeof(GameObject)) == null) {
			yield return 0;
		}
			
		try {			
			GameObject go = (GameObject)bundleManager.getAssetFromPoolForCard(m_CardId, m_ImageType, typeof(GameObject));
			m_Sprite.atlas = go.GetComponent<UIAtlas>();
			// The "G" format gives the enum member's name, so ImageType.Pose selects a sprite
			// named "Pose" inside the bundle's atlas.
			m_Sprite.spriteName = m_ImageType.ToString("G");
		} catch (UnityException e) {
			Debug.LogError(e);
		}
		
		// The flag is set even if the catch ran, so a failed swap is not retried until a load
		// method clears it.
		m_Loaded = true;
	}

	/// <summary>
	/// ロードを中断する.
	/// </summary>
	private void cancel()
	{
		StopAllCoroutines();
	}
}
