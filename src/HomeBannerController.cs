/*
 * Downloads the banner images named in the server's banner data one at a time, keeps only those
 * that arrive, and builds scrolling banner items from them. setup runs loadBanner, which runs
 * loadTexture for each entry in turn; a successful download appends to textureList and
 * bannerDataList together. When none arrive, the controller disables itself, so later show calls
 * do nothing. Otherwise createScrollBanner builds the items and attaches tap handlers, plus drag,
 * press and arrow-button handlers when the scroll allows scrolling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeBannerController : MonoBehaviour
{
	HomeBannerAutoScroll m_HomeBannerScroll;
	HomeBannerFactory m_BannerFactory;

	UIButton m_SelectHomeBannerLeft;
	UIButton m_SelectHomeBannerRight;
	
	List<HomeBanner> homebannerList;
	List<Texture2D> textureList;
	List<BannerData> bannerDataList;
	/// <summary>
	/// Cleared only by disable; while false, show leaves the object hidden.
	/// </summary>
	bool m_IsAvailable;

	CommonWebView m_CommonWebView;
	CommonSEPlayer m_SEPlayer;

	/// <summary>
	/// Per-image limit, in seconds of summed frame time, before a download is given up.
	/// </summary>
	readonly float TIMEOUT_SECOND = 10.0f;

	void Awake ()
	{
		var m_ScrollView = transform.Find ("Scrollview");
		m_BannerFactory = gameObject.AddComponent<HomeBannerFactory> ();
		m_HomeBannerScroll = m_ScrollView.gameObject.AddComponent<HomeBannerAutoScroll> ();

		var selectButtonObj = transform.Find ("SelectHomeBanner");
		m_SelectHomeBannerLeft = selectButtonObj.Find ("SelectHomeBannerLeft").GetComponent<UIButton> ();
		m_SelectHomeBannerRight = selectButtonObj.Find ("SelectHomeBannerRight").GetComponent<UIButton> ();

		homebannerList = new List<HomeBanner> ();
		textureList = new List<Texture2D> ();
		bannerDataList = new List<BannerData> ();
		m_IsAvailable = true;

		m_CommonWebView = GameObject.Find ("CommonWebViewSD.psd").GetComponent <CommonWebView> ();
		m_SEPlayer = CommonSEPlayer.findComponent ();

		hide ();
	}

	//====================================================================================================
	// Setup
	//====================================================================================================

	public IEnumerator setup ()
	{
		yield return StartCoroutine (loadBanner (ServerData.instance.bannerData));

		// Reached when the list was empty or every image failed or timed out.
		if (bannerDataList.Count == 0) {
			disable ();
			yield break;
		}

		createScrollBanner ();
	}
	
	public IEnumerator loadBanner (BannerHolder bannerData)
	{
		for (int i = 0; i < bannerData.bannerList.Count; i++) {
			// Yielding on each download makes them run one after another, so one slow image can
			// delay the rest by up to the timeout.
			yield return StartCoroutine (loadTexture (bannerData.bannerList [i]));
		}
	}

	public IEnumerator loadTexture (BannerData data)
	{
		float timer = 0.0f;
		string imageUrl = data.imageUrl;

		var www = new WWW (imageUrl);
		// The wait ends on completion, on an error, or once the timer passes 10 seconds; at 60 fps
		// that is about 600 frames.
		while (!www.isDone) {
			if (www.error != null) {
				break;
			}
			if (TIMEOUT_SECOND < timer) {
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
		
		// A failed or timed-out entry adds nothing, so later banners move up one place and stay in
		// server order.
		if (www.error != null) {
			Debug.LogError (imageUrl + " : " + www.error);
			yield break;
		}
		if (TIMEOUT_SECOND < timer) {
			timer = 0.0f;
			Debug.LogError (imageUrl + " : time out...");
			yield break;
		}
		
		// Both lists are appended in the same step, so index i in each refers to the same banner.
		textureList.Add (www.texture);
		bannerDataList.Add (data);
	}

	//====================================================================================================
	// Create & Button event
	//====================================================================================================

	public void createScrollBanner ()
	{
		// The count covers only images that downloaded.
		int createNum = bannerDataList.Count;
		homebannerList = m_BannerFactory.create (createNum);
		m_BannerFactory.setData (textureList, bannerDataList, homebannerList);
		
		m_HomeBannerScroll.setup (homebannerList);

		// Tap handlers are attached whether or not the banners scroll.
		for (int i = 0; i < homebannerList.Count; i++) {
			homebannerList [i].setButtonEvent ((string url) => {
				m_CommonWebView.load (url);
				m_CommonWebView.open ();
				m_SEPlayer.playTap ();
			});
		}

		// When the scroll reports no scrolling, only the tap handlers are attached; no drag or arrow handlers.
		if (!m_HomeBannerScroll.isScroll) { return; }

		m_HomeBannerScroll.moveFirstBanner ();

		for (int i = 0; i < homebannerList.Count; i++) {
			
			// Dragging resets the auto-scroll timer and marks the scroll as being dragged.
			homebannerList [i].onDrag = (delta) => {
				m_HomeBannerScroll.resetTimer ();
				m_HomeBannerScroll.isDragging = true;
			};
			
			// Pressing sets dragging to true and releasing sets it back to false, so a plain tap
			// also pauses auto-scroll.
			homebannerList [i].onPress = (pressed) => {
				m_HomeBannerScroll.resetTimer ();
				m_HomeBannerScroll.isDragging = pressed;
			};

			
		}

		// EventDelegate.Set replaces any earlier handler, so a second call does not stack arrow
		// handlers.
		EventDelegate.Set (m_SelectHomeBannerLeft.onClick, () => {
			m_HomeBannerScroll.movePrevBanner();
			m_SEPlayer.playTap();
		});
		EventDelegate.Set (m_SelectHomeBannerRight.onClick, () => {
			m_HomeBannerScroll.moveNextBanner();
			m_SEPlayer.playTap();
		});
	}

	//====================================================================================================
	// Other
	//====================================================================================================

	public void hide ()
	{
		gameObject.SetActive (false);
	}

	public void show ()
	{
		if (!m_IsAvailable) { return; }
		gameObject.SetActive (true);
	}

	public void disable ()
	{
		m_IsAvailable = false;
		hide ();
	}
}
