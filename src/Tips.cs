/*
 * Singleton that shows rotating shop tips. The tips panel is a child of this object, so Update
 * keeps running while the panel is hidden. Every INTERVAL seconds it loads a random tip, and each
 * frame it copies the Fade singleton's alpha to the panel so tips fade with the screen. hide also
 * resets the timer and preloads the next tip.
 */
using UnityEngine;

public class Tips : calvonor.SingletonMono<Tips> {

	private TipsTextLoader	m_TipsText;
	private UIPanel			m_Panel;
	private Vector3			m_OriginPos;							// tips初期位置
	private float			m_Timer;								// tips表示時間
	private readonly float	INTERVAL		= 8.0f;					// tips表示間隔
	
	protected override void initializeSingleton() {
		m_Panel = transform.FindChild("CommonTipsSD.psd").GetComponent<UIPanel> ();
		Transform shopTopTips = m_Panel.transform.FindChild ("ShopTopTips");
		m_TipsText = shopTopTips.transform.FindChild("TipsText").gameObject.AddComponent<TipsTextLoader>();
	}

	private void Start () {
		UIRoot uiRoot = FindObjectOfType<UIRoot> ();
		// Copies the UIRoot scale when one exists, so the tips match the scale of the other UI.
		if (uiRoot) {
			this.transform.localScale = uiRoot.transform.localScale;
		}
		
		m_OriginPos = m_Panel.transform.localPosition;
		hide ();
	}

	void Update () {
		// Once the timer passes 8 seconds, it resets to 0 and a new tip is loaded; that frame
		// returns early, so the alpha is not synced until the next frame.
		if (m_Timer > INTERVAL) {
			m_Timer = 0.0f;
			changeTips ();
			return;
		}
		m_Timer += Time.deltaTime;

		// The panel alpha follows the fade every frame, so a visible panel fades with the screen.
		m_Panel.alpha = calvonor.SingletonMono<Fade>.instance.alpha;
	}
	
	public void changeTips() {
		m_TipsText.loadTipsAtRandom(TipsTextLoader.TipsType.SHOP);
	}

	// Tipsを下に移動させて表示
	public void showForDownLoad() {
		changeTips ();
		// Shifts the panel 120 units up from the position recorded in Start; show puts it back at
		// that recorded position.
		m_Panel.transform.localPosition = m_OriginPos + Vector3.up * 120.0f;
		m_Panel.gameObject.SetActive (true);
	}
	
	public void show() {
		m_Panel.transform.localPosition = m_OriginPos;
		m_Panel.gameObject.SetActive (true);
	}
	
	public void hide() {
		m_Panel.gameObject.SetActive (false);
		// The timer reset and the tip change here mean the next show starts with a fresh tip and a
		// full 8-second interval.
		m_Panel.alpha = 0.0f;
		m_Timer = 0.0f;
		changeTips ();
	}
}
