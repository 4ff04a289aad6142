/*
 * Runs the gift list screen and lets the user receive all gifts at once. Awake finds the shared
 * background and footer, attaches a HomeGiftListController to the scroll view, sets panel depth
 * and anchors the GiftInfo header under the Caption object. showScreen builds the list and loads
 * the footer message. hideScreen hides the background and the gift dialog, then refreshes the
 * header. The receive-all button hands off to the controller's allReceive and plays a tap sound.
 */
using UnityEngine;

public class HomeGiftListScreen : ScreenBase
{
	HomeGiftListController m_ListController;
	CommonBg m_CommonBg;
	UIButton m_AllReceiveGift;
	GameObject m_GiftMessage;
	FooterMenu m_Footer;

	/// <summary>
	/// Subtracted from the header background's height to get the header's anchor offset.
	/// </summary>
	readonly int OFFSET_Y = 5;
	public CommonGiftDialog giftDialog
	{
		get { return m_ListController.giftDialog; }
	}
	public FooterMenu footer
	{
		get { return m_Footer; }
	}
	protected override void Awake()
	{
		base.Awake();
		m_CommonBg = GameObject.Find("Common").transform.Find("CommonCommonBgSD.psd").GetComponent<CommonBg>();
		// The controller is created here, so giftDialog and every later step that uses
		// m_ListController need Awake to have run first.
		m_ListController = transform.FindChild("GiftList/ScrollView").gameObject.AddComponent<HomeGiftListController>();
		m_AllReceiveGift = transform.FindChild("GiftInfo/GetGiftAll").GetComponent<UIButton>();
		m_GiftMessage = transform.FindChild("GiftMessage").gameObject;
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

		// fitDepth and initializePosition both call into m_ListController, so they must come after
		// it is assigned above.
		fitDepth();
		initializePosition();
		
		EventDelegate.Set(m_AllReceiveGift.onClick, ()=>
		                  {
			pushAllReceive ();
			CommonSEPlayer.findComponent().playTap();
		});
	}
	void Disable()
	{
		hideCaption();
	}
	public override void showScreen()
	{
		base.showScreen();
		gameObject.SetActive(true);
		m_CommonBg.show(2);
		m_ListController.createList();
		footer.footerMessage.loadMessage("MSG_FOOTER_HOME_GIFT");
	}
	public override void showCaption()
	{
		captionRoot.homeGiftCaption.show(this,null);
	}
	public override void hideScreen()
	{
		base.hideScreen();
		m_CommonBg.hide(-1);
		m_ListController.giftDialog.hide();
		m_ListController.updateHeader();
	}
	
	void fitDepth()
	{
		int depth = 3;
		m_ListController.fitDepth(depth);
		gameObject.GetComponent<UIPanel>().depth = depth;
	}
	void initializePosition()
	{
		m_ListController.repositionView();
		GameObject parent = transform.Find("GiftInfo").gameObject;
		float hight = (float)parent.transform.Find("HomeListItemBg").GetComponent<UISprite>().height;
		var anchor = parent.AddComponent<UIAnchor>();
		// For example, a background height of 100 gives an offset of -(100 - 5) = -95, which moves
		// the header down 95 pixels from its anchor point.
		anchor.pixelOffset = new Vector2(0f,-1*(hight - OFFSET_Y));
		GameObject container = GameObject.Find("Caption");
		anchor.container = container;
		anchor.enabled = true;
	}
	/// <summary>
	/// Passing true shows the receive-all button's parent group and hides the gift message; false
	/// does the reverse.
	/// </summary>
	public void showAllReceiveDialog(bool flag)
	{
		m_AllReceiveGift.transform.parent.gameObject.SetActive(flag);
		m_GiftMessage.SetActive(!flag);
	}
	void pushAllReceive()
	{
		m_ListController.allReceive();
	}
}
