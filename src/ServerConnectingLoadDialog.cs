/*
 * Loading dialog. initialize loads its title and attention text using the MSG_CONNECT_ prefix and
 * zeroes the wait time, so setWaitTime must follow initialize. show starts wait, which counts
 * m_WaitTime down by frame time. waitAfterHide only watches the timer and hides the dialog once it
 * reaches zero.
 */
using UnityEngine;
using System.Collections;

public class ServerConnectingLoadDialog : LoadDialogBase {
	
	private float m_WaitTime;
	private readonly string defineName = "MSG_CONNECT_";
	
	public ConfirmDialog m_ConfirmDialog;

	public override void initialize (){
		base.initialize ();
		loadText (defineName);
		setLabel ();

		m_ConfirmDialog = Dialog.instance.confirm;
		this.m_WaitTime = 0f;
	}
	
	protected override void setLabel(){
		m_LoadTitleLabel.text = m_LoadTitleText;
		m_LoadAttentionLabel.text = m_LoadAttentionText;
	}
	
	public void setWaitTime(float i_WaitTime = 0f){
		m_WaitTime = i_WaitTime;
	}

	public override void show () {
		base.show();
        StartCoroutine(this.wait());
	}
	
	public IEnumerator waitAfterHide(){
		while (m_WaitTime > 0.0f) {
			// Yields one frame per check; the timer itself is decreased only by wait.
			yield return 0;
		}
		hide();
	}
	
	public IEnumerator wait(){
		while (m_WaitTime > 0.0f) {
			m_WaitTime -= Time.deltaTime;
			yield return 0;
		}
	}
}
