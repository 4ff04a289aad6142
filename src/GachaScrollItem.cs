/*
 * Drives one gacha entry in the gacha list: its description, prices, start buttons, a ticket
 * section and a rotating banner. Awake finds all child widgets and adds drag-through components so
 * drags on buttons still scroll the list. setGachaData fills the labels, starts the banner image
 * load and wires every button to the shared confirm dialog; update refreshes only the ticket count
 * and layout. The ticket count decides whether the ticket section is shown and the gem section
 * pushed down, which changes the item's size, so bounds are recomputed afterwards for the list
 * layout. While the item is enabled, a banner coroutine slides the banner texture every eight
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class GachaScrollItem : MonoBehaviour
{
	/// <summary>
	/// Seconds between banner slides.
	/// </summary>
	private readonly float BANNER_INTERVAL = 8f;

	/// <summary>
	/// Width of one banner in texture UV space; with 0.25 the texture holds four banner widths side
	/// by side.
	/// </summary>
	private readonly float BANNER_ANCHOR_SINGLE = 0.25f;

	/// <summary>
	/// Per-frame decay of the remaining slide distance at a 30 fps step, so the slide eases out.
	/// </summary>
	private readonly float BANNER_MOVE_RATE = 0.7f;

	private UILabel m_GachaText;

	private UILabel m_CharaGachaPrice;

	private UILabel m_CharaGachaPrice11;

	private UILabel m_SeedGachaPrice;

	private UILabel m_SeedGachaPrice11;

	private UITexture m_Banner;

	private UIButton m_CharaGachaButton;

	private UIButton m_CharaGacha11Button;

	private UIButton m_SeedGachaButton;

	private UIButton m_SeedGacha11Button;

	private UIButton m_BuyButton;

	private UILabel m_HavingTicketNum;

	private UIButton m_CharaGachaForTicket;

	private UIButton m_SeedGachaForTicket;

	private int m_GachaId;

	private int m_ShowBannerCount;

	private GachaBannerLoader m_BannerLoader;

	/// <summary>
	/// Seconds since the last banner slide, advanced in updateBanner.
	/// </summary>
	private float time;

	/// <summary>
	/// One-based number of the banner now shown; its UV x offset is (showBannerNum - 1) * 0.25.
	/// </summary>
	private int showBannerNum = 1;

	private Item1100 m_GachaTicket;

	private Bounds m_Bounds;

	private GachaConfirmDialog m_GachaDialog;

	private Transform m_GemGachaSet;

	private Transform m_TicketGachaSet;

	private Vector3 m_GemGachaSetOriginalPos;

	/// <summary>
	/// Gem section position used while the ticket section is visible, 204 units below its layout
	/// position.
	/// </summary>
	private Vector3 m_GemGachaSetMovedPos;

	public int gachaId
	{
		get
		{
			return this.m_GachaId;
		}
	}

	public Bounds bounds
	{
		get
		{
			return this.m_Bounds;
		}
	}

	public GachaConfirmDialog gachaDialog
	{
		set
		{
			this.m_GachaDialog = value;
		}
	}

	private void Awake()
	{
		this.m_GemGachaSet = base.transform.FindChild("GemGachaSet");
		this.m_GachaText = this.m_GemGachaSet.FindChild("TextWindow/Body").GetComponent<UILabel>();
		this.m_CharaGachaPrice = this.m_GemGachaSet.FindChild("1CharaPriceNum").GetComponent<UILabel>();
		this.m_CharaGachaPrice11 = this.m_GemGachaSet.FindChild("11CharaPriceNum").GetComponent<UILabel>();
		this.m_SeedGachaPrice = this.m_GemGachaSet.FindChild("1SeedPriceNum").GetComponent<UILabel>();
		this.m_SeedGachaPrice11 = this.m_GemGachaSet.FindChild("11SeedPriceNum").GetComponent<UILabel>();
		this.m_CharaGachaButton = this.m_GemGachaSet.FindChild("StartGacha1Chara").GetComponent<UIButton>();
		this.m_CharaGacha11Button = this.m_GemGachaSet.FindChild("StartGacha11Chara").GetComponent<UIButton>();
		this.m_SeedGachaButton = this.m_GemGachaSet.FindChild("StartGacha1Seed").GetComponent<UIButton>();
		this.m_SeedGacha11Button = this.m_GemGachaSet.FindChild("StartGacha11Seed").GetComponent<UIButton>();
		this.m_BuyButton = this.m_GemGachaSet.FindChild("GachaTopBuyCoins").GetComponent<UIButton>();
		this.m_CharaGachaButton.gameObject.AddComponent<UIDragScrollView>();
		this.m_CharaGacha11Button.gameObject.AddComponent<UIDragScrollView>();
		this.m_SeedGachaButton.gameObject.AddComponent<UIDragScrollView>();
		this.m_SeedGacha11Button.gameObject.AddComponent<UIDragScrollView>();
		this.m_BuyButton.gameObject.AddComponent<UIDragScrollView>();
		this.m_TicketGachaSet = base.transform.FindChild("TicketGachaSet");
		this.m_HavingTicketNum = this.m_TicketGachaSet.FindChild("HavingTicketNum").GetComponent<UILabel>();
		this.m_CharaGachaForTicket = this.m_TicketGachaSet.FindChild("StartTicketGachaChara").GetComponent<UIButton>();
		this.m_SeedGachaForTicket = this.m_TicketGachaSet.FindChild("StartTicketGachaSeed").GetComponent<UIButton>();
		this.m_CharaGachaForTicket.gameObject.AddComponent<UIDragScrollView>();
		this.m_SeedGachaForTicket.gameObject.AddComponent<UIDragScrollView>();
		this.m_GemGachaSetOriginalPos = this.m_GemGachaSet.localPosition;
		this.m_GemGachaSetMovedPos = this.m_GemGachaSetOriginalPos + Vector3.down * 204f;
		this.m_Banner = base.transform.FindChild("GachaBanner").GetComponent<UITexture>();
		this.m_BannerLoader = this.m_Banner.gameObject.AddComponent<GachaBannerLoader>();
		this.m_GachaTicket = base.gameObject.AddComponent<Item1100>();
	}

	/// <summary>
	/// Each enable restarts from the first banner at UV x 0 and starts a new slide timer loop; the
	/// elapsed time carries over.
	/// </summary>
	private void OnEnable()
	{
		this.showBannerNum = 1;
		this.m_Banner.uvRect = new Rect(0f, this.m_Banner.uvRect.y, this.m_Banner.uvRect.width, this.m_Banner.uvRect.height);
		base.StartCoroutine(this.updateBanner());
	}

	/// <summary>
	/// Must run after gachaDialog is set, because every button handler opens that dialog with the
	/// gacha data captured here.
	/// </summary>
	public void setGachaData(DbGachaData i_GachaData)
	{
		this.m_GachaId = i_GachaData.gacha_id;
		this.m_ShowBannerCount = i_GachaData.banner_count;
		this.m_GachaText.text = i_GachaData.description;
		// Single-draw buttons show price and the eleven-draw buttons show price_10.
		this.m_CharaGachaPrice.text = i_GachaData.price.ToString();
		this.m_SeedGachaPrice.text = i_GachaData.price.ToString();
		this.m_CharaGachaPrice11.text = i_GachaData.price_10.ToString();
		this.m_SeedGachaPrice11.text = i_GachaData.price_10.ToString();
		base.StartCoroutine(this.m_BannerLoader.loadGachaBannerImage(i_GachaData.gacha_id));
		// The ticket count is shown with the item's unit, e.g. 3 and unit "x" give "3x".
		int havingNum = this.m_GachaTicket.havingNum;
		FixedItemData.Param param = this.m_GachaTicket.findItemData();
		this.m_HavingTicketNum.text = havingNum.ToString() + param.unit;
		// Ticket buttons are wired only when tickets are held; otherwise the ticket section is
		// hidden and its handlers stay as they were.
		if (havingNum > 0)
		{
			this.showGemGachaSet();
			EventDelegate.Set(this.m_CharaGachaForTicket.onClick, delegate
			{
				// Each button passes its own code to showDialog: 3 and 4 for tickets, 1 and 2 for
				// single draws, 11 and 12 for eleven-draw.
				this.m_GachaDialog.showDialog(i_GachaData, 3);
				CommonSEPlayer.findComponent().playTap();
			});
			EventDelegate.Set(this.m_SeedGachaForTicket.onClick, delegate
			{
				this.m_GachaDialog.showDialog(i_GachaData, 4);
				CommonSEPlayer.findComponent().playTap();
			});
		}
		else
		{
			this.hideGemGachaSet();
		}
		// EventDelegate.Set replaces any earlier handler, so calling setGachaData again leaves one
		// handler per button.
		EventDelegate.Set(this.m_CharaGachaButton.onClick, delegate
		{
			this.m_GachaDialog.showDialog(i_GachaData, 1);
			CommonSEPlayer.findComponent().playTap();
		});
		EventDelegate.Set(this.m_SeedGachaButton.onClick, delegate
		{
			this.m_GachaDialog.showDialog(i_GachaData, 2);
			CommonSEPlayer.findComponent().playTap();
		});
		EventDelegate.Set(this.m_CharaGacha11Button.onClick, delegate
		{
			this.m_GachaDialog.showDialog(i_GachaData, 11);
			CommonSEPlayer.findComponent().playTap();
		});
		EventDelegate.Set(this.m_SeedGacha11Button.onClick, delegate
		{
			this.m_GachaDialog.showDialog(i_GachaData, 12);
			CommonSEPlayer.findComponent().playTap();
		});
		// Queues showGemShop for the shop scene, records the gacha scene as the one to return to,
		// then loads the shop with a fade while fetching its top data.
		EventDelegate.Set(this.m_BuyButton.onClick, delegate
		{
			calvonor.SingletonMono<ScreenManager>.instance.methodNameList.Add("showGemShop");
			calvonor.SingletonMono<ScreenManager>.instance.setPreScene(GlobalDefine.Scene.GACHA, new System.Collections.Generic.List<string>());
			calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.SHOP, new Func<IEnumerator>(requestShopTop));
			CommonSEPlayer.findComponent().playTap();
			PartytrackUtil.sendEvent(PartytrackUtil.eEvent.GEM_FROM_GACHA);           
        });
		// Bounds are measured after the ticket section is shown or hidden, since that changes the
		// item's height.
		this.m_Bounds = NGUIMath.CalculateRelativeWidgetBounds(base.transform, base.transform);
	}

	/// <summary>
	/// Rechecks the ticket count on each list refresh, for example after tickets were spent, and
	/// re-lays the item out.
	/// </summary>
	public void update()
	{
		int havingNum = this.m_GachaTicket.havingNum;
		FixedItemData.Param param = this.m_GachaTicket.findItemData();
		this.m_HavingTicketNum.text = havingNum.ToString() + param.unit;
		if (havingNum > 0)
		{
			this.showGemGachaSet();
		}
		else
		{
			this.hideGemGachaSet();
		}
		this.m_Bounds = NGUIMath.CalculateRelativeWidgetBounds(base.transform, base.transform);
	}

	/// <summary>
	/// Shows the ticket section and moves the gem section down to make room for it.
	/// </summary>
	public void showGemGachaSet()
	{
		this.m_TicketGachaSet.gameObject.SetActive(true);
		this.m_GemGachaSet.localPosition = this.m_GemGachaSetMovedPos;
	}

	public void hideGemGachaSet()
	{
		this.m_TicketGachaSet.gameObject.SetActive(false);
		this.m_GemGachaSet.localPosition = this.m_GemGachaSetOriginalPos;
	}

	/// <summary>
	/// Runs for as long as the item stays enabled and starts one slide each time more than eight
	/// seconds have passed.
	/// </summary>
	private IEnumerator updateBanner()
	{
		while (true)
		{
			this.time += Time.deltaTime;
			if (this.time > this.BANNER_INTERVAL)
			{
				base.StartCoroutine(this.moveBanner());
				this.time = 0f;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Slides the banner one width to the right with an eased motion, then snaps to the exact next
	/// offset.
	/// </summary>
	private IEnumerator moveBanner()
	{
		// A single banner never moves.
		if (this.m_ShowBannerCount == 1)
		{
			yield break;
		}
		float rate = 1f;
		// Starting offset of the current banner, e.g. banner 2 starts at 0.25.
		float baseX = (float)(this.showBannerNum - 1) * this.BANNER_ANCHOR_SINGLE;
        float x;
        while (rate > 0.005f)
		{
			// rate shrinks by 0.7 per 1/30 s whatever the frame rate; at 30 fps it drops below
			// 0.005 after 15 frames, about half a second.
			rate *= Mathf.Pow(this.BANNER_MOVE_RATE, Time.deltaTime * 30f);
			x = (1f - rate) * this.BANNER_ANCHOR_SINGLE;
			this.m_Banner.uvRect = new Rect(baseX + x, this.m_Banner.uvRect.y, this.m_Banner.uvRect.width, this.m_Banner.uvRect.height);
			yield return 0;
		}
		// After the last banner the offset jumps back to 0; with three banners the rest offsets go
		// 0, 0.25, 0.5, then 0 again.
		if (this.showBannerNum == this.m_ShowBannerCount)
		{
			x = 0f;
			this.showBannerNum = 1;
		}
		else
		{
			x = (float)this.showBannerNum * this.BANNER_ANCHOR_SINGLE;
			this.showBannerNum++;
		}
		this.m_Banner.uvRect = new Rect(x, this.m_Banner.uvRect.y, this.m_Banner.uvRect.width, this.m_Banner.uvRect.height);
		yield break;
	}

	/// <summary>
	/// Passed to the scene loader so the shop top request runs as part of the shop scene change.
	/// </summary>
	private IEnumerator requestShopTop()
	{
		yield return base.StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestShopTop(null));
		yield break;
	}
}
