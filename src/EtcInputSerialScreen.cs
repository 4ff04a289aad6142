/*
 * Serial code entry screen. Awake attaches the input form, caches the footer and wires the OK
 * button so a tap sends the form's code to the web API and plays a confirm sound. setUp clears the
 * form and fetches the sound player.
 */
using UnityEngine;
using System.Collections;

public class EtcInputSerialScreen : ScreenBase {

	//入力フォーム
	private EtcInputSerialCodeForm m_InputForm;
	//フッター
	private FooterMenu				m_Footer;

	protected override void Awake() {
		base.Awake ();
		m_InputForm = transform.FindChild ("InputSerialCode/InputFrame").gameObject.AddComponent <EtcInputSerialCodeForm>();
		m_Footer = GameObject.Find ("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		UIButton button = transform.FindChild ("InputSerialCode/ConfirmOk").GetComponent<UIButton>();
		// This handler uses m_SEPlayer, which is assigned in setUp, so setUp must run before the
		// first tap.
		EventDelegate.Set (button.onClick, () => {
			pushOkButton();
			m_SEPlayer.playYes ();
		});
	}

	public override void showScreen() {
		base.showScreen ();
		m_Footer.footerMessage.loadMessage ("MSG_FOOTER_ETC_SERIAL_CODE");
	}

	public void setUp() {
		m_InputForm.setUp ();
		m_SEPlayer = CommonSEPlayer.findComponent ();
	}
	
	private void pushOkButton() {
		StartCoroutine(requestEtcSerial());
	}

	private IEnumerator requestEtcSerial() {

		EtcSerialAPI.Request	req = new EtcSerialAPI.Request ();
		req.code = m_InputForm.serialCode;
		// No success or failure callback is passed, so this screen runs no code of its own on the
		// result.
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestEtcSerial (req, null, null));
	}

	public override void showCaption() {
		captionRoot.etcInputSerialCodeCaption.show (this, null);
	}
}
