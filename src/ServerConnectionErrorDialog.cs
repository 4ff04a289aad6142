/*
 * Shows connection and server errors in the shared confirm dialog and reports the user's choice
 * through isPressed and state, which callers can read after a show call. Each show resets both
 * values and puts the dialog one depth above this panel. It binds button handlers with
 * EventDelegate.Set, so earlier handlers are dropped, then opens an Ok, Yes/No or Detail/Ok
 * layout. Yes buttons set RETRY, while No and Ok buttons set DISPOSE; each hides the dialog and
 * plays a confirm or cancel sound.
 */
using UnityEngine;
using System;

public class ServerConnectionErrorDialog : MonoBehaviour
{	
	public enum State
	{
		NONE = 0,
		RETRY,
		DISPOSE
	}

	private CommonConfirmDialog	m_ConfirmDialog;
	private	CommonWebView		m_WebView;
	private	bool				m_IsPressed;
	private	CommonSEPlayer		m_SEPlayer;

	private	State				m_State;


	private SmallConfirmDialog confirmDialog
	{
		get{ return m_ConfirmDialog.smallConfirmDialog; }
	}

	public CommonWebView webView
	{
		get{ return m_WebView; }
	}

	public bool				isPressed
	{
		get{ return m_IsPressed; }
	}

	public State			state
	{
		get{ return m_State; }
		set{ m_State = value; }
	}



	//--------------------------------------------------------------
	// Unity Function
	//--------------------------------------------------------------

	private void Awake()
	{
		m_ConfirmDialog	= GetComponent<CommonConfirmDialog>();
		// Requires a GameObject with exactly this name to exist when this wakes.
		m_WebView		= GameObject.Find("CommonWebViewSD.psd").GetComponent<CommonWebView>();
		m_SEPlayer		= CommonSEPlayer.findComponent();
	}



	//--------------------------------------------------------------
	// Function
	//--------------------------------------------------------------


	public void show(int i_ErrorCode)
	{
		// Known codes get their own messages. Any other code shows the generic message with the
		// number put into [%1]; for example, code 503 replaces [%1] with 503.
		if (i_ErrorCode == WebAPIErrorCode.MAINTENANCE)
		{
			showMaintenance();
		}
		else if (i_ErrorCode == WebAPIErrorCode.APP_NOT_LATEST)
		{
			showAppNotLatest();
		}
		else if (i_ErrorCode == WebAPIErrorCode.DLC_NOT_LATEST)
		{
			showDLCNotLatest();
		}
		else if (i_ErrorCode == WebAPIErrorCode.ILLEGAL_USER)
		{
			showIllegalUser();
		}
		else if (i_ErrorCode == WebAPIErrorCode.ILLEGAL_DEVICE)
		{
			showIllegalDevice();
		}
		else
		{
			showError( i_ErrorCode );
		}
	}

	public void show( string i_DefineName )
	{
		confirmDialog.SetTextFromDefine(i_DefineName);
		reset();
		setDepth();
		EventDelegate.Set(confirmDialog.buttonYes.onClick, () =>
		                  {
			// Same effect as pressed(), written inline.
			m_IsPressed		= true;
			state			= State.RETRY;
			confirmDialog.HideDialog();
			m_SEPlayer.playYes();
		});
		EventDelegate.Set(confirmDialog.buttonNo.onClick, () =>
		                  {
			m_IsPressed		= true;
			state			= State.DISPOSE;
			confirmDialog.HideDialog();
			m_SEPlayer.playCancel();
		});
		confirmDialog.ShowDialogYesNo();
	}

	public void show( string i_Message, string i_DefineName )
	{
		confirmDialog.SetTextFromDefine(i_DefineName);
		// Replaces [%1] in the defined text with i_Message; text without the marker is left
		// unchanged.
		confirmDialog.labelText.text = confirmDialog.labelText.text.Replace("[%1]", i_Message);
		
		reset();
		setDepth();
		EventDelegate.Set(confirmDialog.buttonYes.onClick, () =>
		                  {
			pressed();
			state		= State.RETRY;
			m_SEPlayer.playYes();
		});
		EventDelegate.Set(confirmDialog.buttonNo.onClick, () =>
		                  {
			pressed();
			state		= State.DISPOSE;
			m_SEPlayer.playCancel();
		});
		confirmDialog.ShowDialogYesNo();
	}

	public void show( string i_Message, string i_DefineName, Action onClickYes, Action onClickNo )
	{
		confirmDialog.SetTextFromDefine(i_DefineName);
		confirmDialog.labelText.text = confirmDialog.labelText.text.Replace("[%1]", i_Message);
		
		reset();
		setDepth();
		// Shows only an Ok button; pressing it sets DISPOSE and runs onClickNo.
		EventDelegate.Set(confirmDialog.buttonOk.onClick, () =>
		                  {
			pressed();
			state		= State.DISPOSE;
			if (onClickNo != null)
			{
				onClickNo();
			}
			m_SEPlayer.playYes();
		});
		confirmDialog.ShowDialogOk();
	}

	public void show( string i_DefineName, Action onClickYes, Action onClickNo )
	{
		confirmDialog.SetTextFromDefine(i_DefineName);
		reset();
		setDepth();
		EventDelegate.Set(confirmDialog.buttonYes.onClick, () =>
		                  {
			pressed();
			state		= State.RETRY;
			// Callbacks run after the dialog is hidden and state is set, and before the sound
			// plays.
			if (onClickYes != null)
			{
				onClickYes();
			}
			m_SEPlayer.playYes();
		});
		EventDelegate.Set(confirmDialog.buttonNo.onClick, () =>
		                  {
			pressed();
			state		= State.DISPOSE;
			if (onClickNo != null)
			{
				onClickNo();
			}
			m_SEPlayer.playCancel();
		});
		confirmDialog.ShowDialogYesNo();
	}

	public void showError( int i_ErrorCode )
	{
		confirmDialog.SetTextFromDefine("MSG_CONNECT_ERROR_MESSAGE");
		confirmDialog.labelText.text = confirmDialog.labelText.text.Replace("[%1]", i_ErrorCode.ToString());
		
		reset();
		setDepth();
		EventDelegate.Set(confirmDialog.buttonOk.onClick, () =>
		                  {
			pressed();
			state		= State.DISPOSE;
			m_SEPlayer.playYes();
		});
		confirmDialog.ShowDialogOk();
	}

	private void showMaintenance()
	{
		confirmDialog.SetTextFromDefine("MSG_SERVER_MAINTENANCE");
		reset();
		setDepth();
		EventDelegate.Set(confirmDialog.buttonDetailOk.onClick, () =>
		                  {
			pressed();
			state		= State.DISPOSE;
			m_SEPlayer.playYes();
		});
		EventDelegate.Set(confirmDialog.buttonDetail.onClick, () =>
		                  {
			// Detail opens the maintenance page without setting isPressed, so the dialog stays up
			// until Ok is pressed.
			openMaintenancePage();
			m_SEPlayer.playTap();
		});
		confirmDialog.ShowDialogDetailOk();
	}

	private void showDLCNotLatest()
	{
		confirmDialog.SetTextFromDefine("MSG_VERSION_DLC_LATEST");
		showCanNotRetryDialog();
	}

	private void showAppNotLatest()
	{
		confirmDialog.SetTextFromDefine("MSG_VERSION_APP_LATEST");
		showCanNotRetryDialog();
		// Set replaces the handler bound by showCanNotRetryDialog, so Ok here only opens the store
		// and leaves isPressed false and state NONE.
		EventDelegate.Set(confirmDialog.buttonOk.onClick, openStore);
	}

	private void showCanNotRetryDialog()
	{
		reset();
		setDepth();
		EventDelegate.Set(confirmDialog.buttonOk.onClick, () =>
		                  {
			pressed();
			state		= State.DISPOSE;
			m_SEPlayer.playYes();
		});
		confirmDialog.ShowDialogOk();
	}

	private void reset()
	{
		// Runs at the start of every show, so isPressed and state reflect only the answer to the
		// dialog now shown.
		m_IsPressed		= false;
		state			= State.NONE;
	}

	private void pressed()
	{
		m_IsPressed		= true;
		confirmDialog.HideDialog();
	}

	private void showIllegalUser()
	{
		confirmDialog.SetTextFromDefine("MSG_ILLEGAL_USER");
		showCanNotRetryDialog();
	}
	
	private void showIllegalDevice()
	{
		confirmDialog.SetTextFromDefine("MSG_TRANSFER_ILLEGAL_DEVICE");
		showCanNotRetryDialog();
		// Add keeps the dispose handler and appends this one, so Ok first hides the dialog and
		// sets DISPOSE, then replaces the local user data.
		EventDelegate.Add(confirmDialog.buttonOk.onClick, () => {
			// 引き継ぎUIDやデバイスIDをクリアする
			SaveManager.instance.localUserData = new LocalUserData();
			// Policy agreement is set back to true on the fresh data before both saves.
			SaveManager.instance.localUserData.isUsePolicyAgree = true;	
			SaveManager.instance.save();
			SaveManager.instance.saveUserData();
		});
	}

	private void openStore()
	{
		Application.OpenURL( "market://details?id=com.example.game" );
	}

	private void openMaintenancePage()
	{
		// The dialog's unselectable area and the fade collider are turned off while the web view
		// is open and turned back on when it closes.
		webView.onOpen = () =>
		{
			confirmDialog.activeUnselectableArea(false);
			Fade.instance.m_Collider.enabled	= false;
		};
		webView.onClose = () =>
		{
			confirmDialog.activeUnselectableArea(true);
			Fade.instance.m_Collider.enabled	= true;
		};

		// The page address comes from fixed data under the MAINTENANCE define name.
		var address	= FixedData.instance.addressData.findFromDefineName("MAINTENANCE").address;
		var url		= address;

		webView.load(url);
		webView.open();
	}

	private void setDepth()
	{
		var panel		= gameObject.GetComponent<UIPanel>();
		// The dialog sits one above this panel; for example, panel depth 10 gives dialog depth 11.
		confirmDialog.setDialogDepth(panel.depth + 1);
	}
	
}
