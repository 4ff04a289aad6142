/*
 * Auto-rotates the home banners in a wrapping scroll view. setup collects each banner's parent
 * and, with fewer than two banners, turns scrolling off for good. Update advances one banner every
 * eight seconds unless a drag is in progress. The next, previous and first calls move directly,
 * and onCenter syncs the current index after any centering, including manual swipes.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeBannerAutoScroll : MonoBehaviour
{
	public bool isDragging;

	public float scrollInverval = 8f;

	public int scrollMinNum = 2;

	public int itemSize = 486;

	private UIScrollView m_Scrollview;

	private UICenterOnChild m_CenterOnChild;

	private UIWrapContent m_WrapContent;

	private List<Transform> m_BannerList;

	private float timer;

	private int bannerCount;

	private int nowBanner;

	private bool m_IsScroll;

	public bool isScroll
	{
		get
		{
			return this.m_IsScroll;
		}
	}

	private void Awake()
	{
		this.m_Scrollview = base.GetComponent<UIScrollView>();
		Transform transform = base.transform.Find("Items");
		this.m_CenterOnChild = transform.gameObject.AddComponent<UICenterOnChild>();
		this.m_WrapContent = transform.gameObject.AddComponent<UIWrapContent>();
		this.m_BannerList = new List<Transform>();
	}

	/// <summary>
	/// Banners are appended to the existing list, so setup is meant to be called once.
	/// </summary>
	public void setup(List<HomeBanner> homebannerList)
	{
		this.m_IsScroll = true;
		// The wrap content item size is one less than itemSize, e.g. 486 gives 485.
		this.m_WrapContent.itemSize = this.itemSize - 1;
		this.m_WrapContent.cullContent = true;
		this.nowBanner = 0;
		for (int i = 0; i < homebannerList.Count; i++)
		{
			this.m_BannerList.Add(homebannerList[i].transform.parent);
		}
		this.bannerCount = homebannerList.Count;
		if (this.bannerCount < this.scrollMinNum)
		{
			this.m_Scrollview.enabled = false;
			this.m_IsScroll = false;
			base.enabled = false;
		}
		this.isDragging = false;
		this.m_WrapContent.WrapContent();
		this.m_WrapContent.SortBasedOnScrollMovement();
		this.m_CenterOnChild.onFinished = new SpringPanel.OnFinished(this.onCenter);
		this.m_Scrollview.ResetPosition();
	}

	private void Update()
	{
		if (!this.m_IsScroll)
		{
			return;
		}
		if (this.isDragging)
		{
			return;
		}
		this.timer += Time.deltaTime;
		if (this.timer > this.scrollInverval)
		{
			// nowBanner is incremented here and moveBanner wraps it back into range.
			this.moveBanner(++this.nowBanner);
			this.timer = 0f;
		}
	}

	public void moveNextBanner()
	{
		this.moveBanner(++this.nowBanner);
		this.timer = 0f;
	}

	public void movePrevBanner()
	{
		this.moveBanner(--this.nowBanner);
		this.timer = 0f;
	}

	public void moveFirstBanner()
	{
		this.moveBanner(0);
		this.timer = 0f;
	}

	/// <summary>
	/// The index is parsed from the centered object's name, e.g. "Banner2" gives 2; the timer also
	/// restarts so an auto move does not follow right after a swipe.
	/// </summary>
	private void onCenter()
	{
		GameObject centeredObject = this.m_CenterOnChild.centeredObject;
		string name = centeredObject.name;
		name = name.Replace("Banner", string.Empty);
		int bannerNo = int.Parse(name);
		this.timer = 0f;
		if (bannerNo == this.nowBanner)
		{
			return;
		}
		this.nowBanner = bannerNo;
	}

	private void moveBanner(int no)
	{
		if (!this.m_IsScroll)
		{
			return;
		}
		// Out-of-range values wrap: with three banners 3 becomes 0 and -1 becomes 2.
		if (no >= this.bannerCount)
		{
			this.nowBanner = 0;
		}
		else if (no < 0)
		{
			this.nowBanner = this.bannerCount - 1;
		}
		else
		{
			this.nowBanner = no;
		}
		this.m_CenterOnChild.CenterOn(this.m_BannerList[this.nowBanner]);
	}

	public void resetTimer()
	{
		this.timer = 0f;
	}
}
