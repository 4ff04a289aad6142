/*
 * Lays out the gacha list screen as a vertical stack of GachaScrollItem entries. Awake attaches
 * the scroll view helpers and the scroll bar. setupScroll clones a template item once for each
 * gacha in the server response, wiring each one to the confirm dialog. Items are stacked by their
 * measured height plus a fixed gap, and updateScrollView redoes this whenever the screen is shown
 * because item heights can change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaTopScreen : ScreenBase
{
	/// <summary>
	/// Vertical gap between stacked items.
	/// </summary>
	private readonly float SCROLL_ITEM_SPACE = 40f;

	private FooterMenu m_Footer;

	private GachaController m_GachaController;

	private ScrollBarController m_ScrollBar;

	private List<GachaScrollItem> m_GachaList;

	public FooterMenu footer
	{
		get
		{
			return this.m_Footer;
		}
	}

	public GachaController gachaController
	{
		set
		{
			this.m_GachaController = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		GameObject scrollView = base.transform.FindChild("Gacha/ScrollView").gameObject;
		scrollView.AddComponent<ScrollViewAnchorSetter>();
		scrollView.AddComponent<ScrollViewRepositioner>();
		this.m_ScrollBar = scrollView.AddComponent<ScrollBarController>();
		this.m_ScrollBar.atach();
	}

	private void Start()
	{
		// The item list is created here, so setupScroll must run after Start.
		this.m_GachaList = new List<GachaScrollItem>();
		this.m_Footer.footerMessage.loadMessage("MSG_FOOTER_GACHA");
	}

	public override void showCaption()
	{
		this.captionRoot.gachaTopCaption.show(this, null);
	}

	public override void showScreen()
	{
		base.showScreen();
		this.updateScrollView();
	}

	/// <summary>
	/// gachaController must be set first, because each item takes its confirm dialog from it.
	/// </summary>
	public void setupScroll(GachaTopAPI.Response i_Response)
	{
		DbGachaData[] gachas = i_Response.gachas;
		GameObject template = GameObject.Find("Item");
		Transform parent = template.transform.parent;
		float offsetY = 0f;
		for (int i = 0; i < gachas.Length; i++)
		{
			// Clones are made while the template is still active and it is hidden only after the
			// loop.
			GameObject item = UnityEngine.Object.Instantiate(template) as GameObject;
			item.name = "Gacha" + gachas[i].gacha_id;
			item.transform.parent = parent;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0f, -offsetY);
			GachaScrollItem gachaScrollItem = item.AddComponent<GachaScrollItem>();
			gachaScrollItem.gachaDialog = this.m_GachaController.confirmDialog;
			gachaScrollItem.setGachaData(gachas[i]);
			this.m_GachaList.Add(gachaScrollItem);
			// Next item's top, e.g. items 300 tall sit at y 0, -340 and -680.
			offsetY += gachaScrollItem.bounds.size.y + this.SCROLL_ITEM_SPACE;
		}
		template.SetActive(false);
		this.m_ScrollBar.setAnchor();
		this.m_ScrollBar.myScrollView.UpdateScrollbars(true);
		this.m_ScrollBar.myScrollView.ResetPosition();
	}

	private void updateScrollView()
	{
		float offsetY = 0f;
		for (int i = 0; i < this.m_GachaList.Count; i++)
		{
			this.m_GachaList[i].transform.localPosition = new Vector3(0f, -offsetY);
			// update can show or hide an item's ticket section, so its height is read after the
			// call.
			this.m_GachaList[i].update();
			offsetY += this.m_GachaList[i].bounds.size.y + this.SCROLL_ITEM_SPACE;
		}
		this.m_ScrollBar.myScrollView.UpdateScrollbars(true);
	}
}
