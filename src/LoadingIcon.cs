/*
 * A singleton indicator that shows either a loading label or a connecting label on a panel placed
 * at the right screen edge, level with the footer. Loading shows on every level load, or after a
 * delay through showWaitAfterLoading. The connecting variants also drive the Fade overlay and a
 * touch-blocking collider. The coroutine pair showConnecting(float, bool) and hideConnecting(bool)
 * share m_WaitCount, so the connecting display stays up at least the given time.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using calvonor;


public class LoadingIcon : SingletonMono<LoadingIcon> {

	public Transform 	m_TextLoading;
	public UISprite		m_LoadingLabel;
	public UISprite		m_ConnectingLabel;
	public UIPanel		m_Panel;
	public GameObject	m_ColliderObj;
	
	private Vector3 	m_TargetPos;
	
	private float		m_WaitCount;
	
	private Coroutine	m_LoadingCoroutine;
	

	void Start() {
		UIRoot root = FindObjectOfType<UIRoot>();
		if(root) {
			// Matches the UI root's scale so the indicator keeps the same size as the rest of the
			// UI.
			transform.localScale = root.transform.localScale;
		}
		setAnchor();
	}
	
	private void OnLevelWasLoaded(int level) {
		showLoading();
	}
	
	public void setAnchor()
	{
		GameObject o_footer = GameObject.Find("CommonFooterMenuSD.psd/FooterMenu");
		// Without the footer, the panel keeps its current position.
		if (o_footer == null) return;
		
		UIPanel footerPanel = o_footer.GetComponent<UIPanel>();
		
		float screenWidth = UnityEngine.Screen.width;
		
		Camera commonUICam = GameObject.Find("UICamera0").GetComponent<Camera>();
		
		Vector3 sides = footerPanel.GetSides(commonUICam.transform)[1];
		
		Vector3 localRight = commonUICam.transform.TransformPoint(sides);
		Vector3 screenRight = commonUICam.ScreenToWorldPoint(Vector3.right * screenWidth);
		
		// x comes from the right screen edge, y from the footer panel's side point, and z is fixed
		// at 1.
		m_Panel.transform.position = new Vector3(screenRight.x, localRight.y, 1.0f);
	}
	
	public void hide()
	{
		m_Panel.gameObject.SetActive(false);

		// Only the last stored delayed-show coroutine is stopped, which cancels a pending
		// showWaitAfterLoading.
		if(m_LoadingCoroutine != null) {
			StopCoroutine(m_LoadingCoroutine);
		}
	}

	public void showLoading()
	{
		m_ConnectingLabel.gameObject.SetActive(false);
		m_LoadingLabel.gameObject.SetActive(true);
		
		show();
	}
	
	public void showWaitAfterLoading(float i_ShowWaitCount)
	{
		m_LoadingCoroutine = StartCoroutine(showLoading(i_ShowWaitCount));
	}
	
	private IEnumerator showLoading(float i_ShowWaitCount)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = Time.realtimeSinceStartup + i_ShowWaitCount;
		// This uses real time, so time scale has no effect; with a wait of 2, loading appears once
		// 2 seconds of real time have passed.
		while(startTime < endTime) {
			startTime = Time.realtimeSinceStartup;
			yield return 0;
		}
		showLoading();
	}
	
	public void showConnecting()
	{
		m_ConnectingLabel.gameObject.SetActive(true);
		m_LoadingLabel.gameObject.SetActive(false);

		SingletonMono<Fade>.instance.depth = 41.0f;
		SingletonMono<Fade>.instance.show( 0.5f, true );

		show();
	}

	public IEnumerator showConnecting(float i_WaitTime, bool isFade)
	{
		m_ConnectingLabel.gameObject.SetActive(true);
		m_LoadingLabel.gameObject.SetActive(false);
		
		m_WaitCount = i_WaitTime;
		// wait counts m_WaitCount down by frame time; hideConnecting(bool) waits on the same
		// field.
		StartCoroutine(wait());
		
		if ( isFade ) {
			// Waits frame by frame until the Fade singleton exists.
			while( SingletonMono<Fade>.instance == null ) {
				yield return 0;
			}

			SingletonMono<Fade>.instance.depth = 41.0f;
			SingletonMono<Fade>.instance.show( 0.5f, true );
		}

		m_ColliderObj.SetActive(true);
		show();
	}

	public void hideConnecting()
	{
		// Unlike the coroutine version, this neither waits for m_WaitCount nor turns off the
		// collider object.
		SingletonMono<Fade>.instance.hide();
		hide();
	}
	
	public IEnumerator hideConnecting(bool isFade)
	{
		// For example, after showConnecting(1.0f, ...), an immediate hideConnecting keeps the
		// panel up for about one more second.
		while(m_WaitCount > 0.0f) {
			yield return 0;
		}

		if ( isFade ) {
			SingletonMono<Fade>.instance.hide();
		}
		
		m_ColliderObj.SetActive(false);
		hide();
	}
	
	private void show()
	{
		m_Panel.gameObject.SetActive(true);
	}

	private IEnumerator wait()
	{
		while(m_WaitCount > 0.0f) {
			m_WaitCount -= Time.deltaTime;
			yield return 0;
		}
		yield break;
	}
}
