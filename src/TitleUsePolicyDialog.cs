/*
 * Shows the terms-of-use dialog. Awake wires the Close button to play the cancel sound and hide
 * the dialog, and gives the background a collider; Start fills the body label from text data. show
 * loads the TERM address into the shared web view and opens it without activating this object,
 * while hide closes the web view and deactivates the object.
 */
using UnityEngine;

public class TitleUsePolicyDialog :MonoBehaviour {
	private CommonSEPlayer m_SEPlayer;
	private UILabel m_HavingLabel;
	private CommonWebView m_CommonWebView;
	
	private void Awake()
	{
		m_SEPlayer = CommonSEPlayer.findComponent();
		m_HavingLabel = transform.FindChild("UsePolicyDialogView/ScrollView/Body").GetComponent<UILabel>();
		
		UIButton closeButton = transform.FindChild("Close").GetComponent<UIButton>();
		EventDelegate.Set(closeButton.onClick, () => {
			m_SEPlayer.playCancel();
			hide();
		});
		
		BoxCollider boxCollider = transform.FindChild("DialogBg").gameObject.AddComponent<BoxCollider>();
		UISprite usePolicySprite = transform.FindChild("DialogBg").gameObject.GetComponent<UISprite>();
		// The collider matches the sprite's width and height, with depth 1, so the whole
		// background takes touches.
		boxCollider.size = new Vector3(usePolicySprite.width,usePolicySprite.height,1);
		
		m_CommonWebView = GameObject.Find("WebView/CommonWebViewSD.psd").GetComponent<CommonWebView>();	
	}
	
	void Start()
	{
		m_HavingLabel.text = FixedData.instance.textData.findFromDefineName("MSG_TITLE_USEPOLICY").message;	
	}
	
	/// <summary>
	/// ダイアログを表示
	/// </summary>
	public void show()
	{
		string useraddressState = FixedData.instance.addressData.findFromDefineName("TERM").address;

		string requestUrl = useraddressState;
		m_CommonWebView.load(requestUrl);
		m_CommonWebView.open();
	}
	
	/// <summary>
	/// ダイアログを非表示
	/// </summary>
	public void hide()
	{
		m_CommonWebView.close();
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// ダイアログが表示されているかを取得
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool isActive{
		// Reports this object's own active flag, not the state of the web view.
		get{
			return gameObject.activeSelf;
		}
	}
}
