/*
 * Shows a card's full-screen pose image. Awake puts the pose panel at depth 30, adds a
 * CardImageLoader to its CharaPose child and adds a screen-sized collider; Start hides everything.
 * load waits for the pose bundle to download before handing the id to the loader. showWithFade and
 * hideWithFade switch the view under a black fade, and a click on the collider starts the
 * fade-out.
 */
using UnityEngine;
using System.Collections;
using calvonor;

/// <summary>
/// カードの立ち絵を表示するスクリプト.
/// </summary>
public class CharaPoseViewer : MonoBehaviour
{
    /// <summary>
    /// 立ち絵を構成するコンポーネント.
    /// </summary>
    private UIPanel m_CommonCharaAllView;

    /// <summary>
    /// The pose loader is added at runtime to the CharaPose child in Awake.
    /// </summary>
    private CardImageLoader m_CardImageLoadr;
	
	/// <summary>
	/// The collider is sized to the screen, so it takes clicks only while it is enabled.
	/// </summary>
	private BoxCollider m_Collider;

	/// <summary>
	/// Awake.
	/// </summary>
    private void Awake()
    {
		m_CommonCharaAllView = transform.FindChild( "CommonCharaAllView" ).GetComponent<UIPanel>();
        m_CommonCharaAllView.depth = 30;
		m_CardImageLoadr = m_CommonCharaAllView.transform.FindChild( "CharaPose" ).gameObject.AddComponent<CardImageLoader>();
		m_Collider = gameObject.AddComponent<BoxCollider>();
		m_Collider.size = GlobalDefine.SCREEN_COLLIDER_SIZE;
    }

	/// <summary>
	/// Start.
	/// </summary>
    private void Start()
    {
		hide();
    }

	/// <summary>
	/// OnClick.
	/// </summary>
    private void OnClick()
    {
        hideWithFade();
    }

	/// <summary>
	/// ロード.
	/// </summary>
	/// <returns>コルーチン.</returns>
	/// <param name="cardId">カードID.</param>
    public IEnumerator load( int cardId ) {
		//ロード.
		yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(cardId, AssetBundleManager.ImageType.Pose, typeof( GameObject )));
	    // This runs after the download, so the loader's pool poll finds the pose quickly. An id
	    // equal to the last one loaded is ignored.
	    m_CardImageLoadr.loadWholeImage( cardId );
	    yield break;
    }

	/// <summary>
	/// フェードイン付きでカード表示 .
	/// </summary>
	/// <param name="cardId">カードID.</param>
	public void showWithFade( int cardId ) {
		// The collider is disabled during the fade so clicks cannot start a hide part-way through.
		m_Collider.enabled = false;
		Fade fade = Fade.instance;
        // Depth 31 is one above the pose panel's 30, so the fade covers the view. hideWithFade
        // keeps whatever depth was last set.
        fade.depth = 31;
        fade.startFadeOut(Color.black, delegate() {
            show();
            // The view is switched while the screen is fully black, then the fade lifts.
            fade.startFadeIn(Color.black);
	    });
	}

	/// <summary>
	/// 立ち絵を表示する.
	/// </summary>
	private void show() {
		m_CommonCharaAllView.gameObject.SetActive(true);
		m_Collider.enabled = true;
	}

	/// <summary>
	/// フェードアウト付きで立ち絵を非表示.
	/// </summary>
	public void hideWithFade() {
		m_Collider.enabled = false;
		Fade fade = Fade.instance;
        fade.startFadeOut( Color.black, delegate() {
            hide();
            fade.startFadeIn(Color.black);
        });
	}

	/// <summary>
	/// カードイメージをアンロードする.
	/// </summary>
	public void unload() {
		m_CardImageLoadr.unloadWithAssetBundle();
	}

	/// <summary>
	/// 非表示にする.
	/// </summary>
	private void hide() {
		m_CommonCharaAllView.gameObject.SetActive(false);
		m_Collider.enabled = false;
	}
}
