/*
 * Hosts the notice screen, made up of a sorted notice list and a detail dialog. Awake attaches the
 * list before the dialog, because the dialog reads the list through this screen. showScreen
 * rebuilds and sorts the list, hides the dialog, shows the background and loads the footer
 * message. hideScreen deactivates the screen and hides its caption and background.
 */
using UnityEngine;
using System.Collections;

public class HomeInformationScreen : ScreenBase
{
	HomeInfoDialog m_Dialog;
	HomeInformationList m_List;
	FooterMenu m_Footer;
	CommonBg m_CommonBg;
	public HomeInformationList list
	{
		get { return m_List; }
	}
	public FooterMenu footer
	{
		get { return m_Footer; }
	}
	protected override void Awake()
	{
		base.Awake();
		m_List = transform.Find("InformationList/InformationList/ScrollView").gameObject.AddComponent<HomeInformationList>();
		m_Dialog = transform.Find("InformationList/InformationDetailWindow").gameObject.AddComponent<HomeInfoDialog>();
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		m_CommonBg = GameObject.Find("Common").transform.Find("CommonCommonBgSD.psd").GetComponent<CommonBg>();
	}
	public IEnumerator setUp()
	{
		// Waits one frame and does nothing else.
		yield return null;
	}
	public void showList()
	{
		m_List.showInfoList();
		m_Dialog.hide();
		gameObject.SetActive(true);
		m_CommonBg.show(2);
	}
	public override void showScreen()
	{
		base.showScreen();
		showList();
		footer.footerMessage.loadMessage("MSG_FOOTER_HOME_INFORMATION");
	}
	public void hideList()
	{
		gameObject.SetActive(false);
		hideCaption();
		m_CommonBg.hide(-1);
	}
	public override void hideScreen()
	{
		base.hideScreen();
		hideList();
	}
	public override void showCaption()
	{
		captionRoot.titleInformationCaption.show(this,null);
	}
}
