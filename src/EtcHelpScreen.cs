/*
 * Help screen. Awake attaches an anchor setter and a scroll bar controller to the help scroll view
 * and caches the shared footer. Start anchors the scroll bar, and each showScreen loads the help
 * footer message.
 */
using UnityEngine;

public class EtcHelpScreen : ScreenBase
{
	private ScrollBarController m_ScrollBarController;

	private FooterMenu			m_Footer;

	protected override void Awake()
	{
		base.Awake();
		m_Footer = GameObject.Find ("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		transform.FindChild ("Help/HelpView/ScrollView").gameObject.AddComponent<ScrollViewAnchorSetter> ();
		m_ScrollBarController = transform.FindChild ("Help/HelpView/ScrollView").gameObject.AddComponent<ScrollBarController> ();
		m_ScrollBarController.atach ();
	}

	private void Start() {
		// Anchoring runs in Start, after the Awake of every object active at scene load has run.
		m_ScrollBarController.setAnchor ();
	}

	public override void showCaption() {
		captionRoot.etcHelpCaption.show (this, null);
	}

	public override void showScreen() {
		base.showScreen ();
		m_Footer.footerMessage.loadMessage ("MSG_FOOTER_ETC_HELP");
	}
}
