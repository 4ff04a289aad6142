/*
 * Wraps AssetBundleDownLoader's version check for the title screen and records the outcome in
 * state through three callbacks. run waits for the check, marks CONNECT_ERROR when the web layer
 * set pushDialogDispose, and shows a completion dialog waiting for OK only when a download
 * completed. Callers read state after run finishes.
 */
using System.Collections;
using UnityEngine;

public class TitleDLCDownLoader : MonoBehaviour
{
	public enum State
	{
		NONE,
		NONE_DLC,
		COMPLETED,
		FAILED,
		CONNECT_ERROR,
	}

	private AssetBundleDownLoader m_ABDownLoader = null;

	private CommonSEPlayer m_SEPlayer = null;

	private State m_State = State.NONE;
	public State state
	{
		get { return m_State; }
		set { m_State = value; }
	}

	private void Awake()
	{
		m_ABDownLoader = gameObject.AddComponent<AssetBundleDownLoader>();
		m_SEPlayer = CommonSEPlayer.findComponent();

		state = State.NONE;
	}

	public IEnumerator run()
	{
		yield return StartCoroutine(m_ABDownLoader.checkVersion(onNoneDLC, onDownLoadCompleted, onDownloadFailed));
		// Replaces whatever state the callbacks set.
		if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
		{
			state = State.CONNECT_ERROR;
			yield break;
		}

		if (state != State.COMPLETED)
			yield break;

		yield return StartCoroutine(showDownLoadCompletedDialog());
	}

	private void onNoneDLC()
	{
		Debug.Log("Done");
		// Sets the screen sleep timeout to the system setting when there is nothing to download.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		state = State.NONE_DLC;
	}

	private void onDownLoadCompleted()
	{
		Debug.Log("Done DownLoad");
		state = State.COMPLETED;
	}

	private void onDownloadFailed()
	{
		calvonor.SingletonMono<Dialog>.instance.loadViewer.showGameDownLoadErrorDialog();
		state = State.FAILED;
	}

	private IEnumerator showDownLoadCompletedDialog()
	{
		SmallConfirmDialog dialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;

		var isPush = false;

		EventDelegate.Set( dialog.buttonOk.onClick, () =>
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;

				dialog.HideDialog();
				m_SEPlayer.playYes();
				isPush = true;
			} );

		dialog.SetTextFromDefine( "MSG_DLC_COMPLETED" );
		dialog.ShowDialogOk();

		// Keeps run waiting until the OK handler sets isPush.
		while( isPush == false )
			yield return 0;
	}

}
