using UnityEngine;
using System.Collections;

/// <summary>
/// Terms-of-use consent dialog; accepting stores the consent flag and opens the title screen.
/// </summary>
public class TitleUsePolicyConfirmDialog :MonoBehaviour 
{
	private TitleDeclineDialog m_DeclineDialog;
	private TitleUsePolicyDialog m_PolicyDialog;
	public TitleUsePolicyDialog policyDialog{get{return m_PolicyDialog;}}
	private CommonSEPlayer m_SEPlayer;
	public GameObject m_ParentObj;
	public TitleTopScreen m_TitleTopScreen;
	public GameObject m_CommonBg;
	
	
	private void Awake()
	{
		// The policy dialog starts hidden, so only the consent buttons show at first.
		m_PolicyDialog = GameObject.Find("UsePolicyDialog").AddComponent<TitleUsePolicyDialog>();
		m_PolicyDialog.hide();
		m_SEPlayer = CommonSEPlayer.findComponent();
		m_CommonBg = GameObject.Find("CommonCommonBgSD.psd");
		
		m_ParentObj = transform.Find("UsePolicyConfirmDialog").gameObject;
		m_TitleTopScreen = GameObject.Find("TitleTopSD.psd").GetComponent<TitleTopScreen>();
		m_DeclineDialog = m_ParentObj.transform.FindChild("DeclineDialog").gameObject.AddComponent<TitleDeclineDialog>();
		
		UIButton acceptButton = GameObject.Find("Accept").GetComponent<UIButton>();
		UIButton declineButton = GameObject.Find("Decline").GetComponent<UIButton>();
		UIButton usePolicyButton = GameObject.Find("OpenUsePolicy").GetComponent<UIButton>();
		
		EventDelegate.Set(acceptButton.onClick,() =>
		{
			onAcceptButton();
			m_SEPlayer.playYes();
		});
		
		EventDelegate.Set(declineButton.onClick,() =>
		{
			onDeclineButton();
			m_SEPlayer.playTap();
		});
		
		EventDelegate.Set(usePolicyButton.onClick,() =>
		{
			onUsePolicyButton();
			m_SEPlayer.playTap();
        });
	}
	
	public IEnumerator setUp()
	{
		yield break;
	}
	
	/// <summary>
	/// 全て非アクティブの状態に変更
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void allSetActive(bool flag)
	{
		int count = m_ParentObj.transform.childCount;
		
		for(int i=0;i<count;i++)
			m_ParentObj.transform.GetChild(i).gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// 同意するボタンが押された時の処理
	/// </summary>
	public void onAcceptButton()
	{
        // The agreement flag is stored locally only, and saved at once as every writer of
        // localUserData does; hide runs before the title screen shows so the shared background is off.
        calvonor.SingletonMono<SaveManager>.instance.localUserData.isUsePolicyAgree = true;
        calvonor.SingletonMono<SaveManager>.instance.save();
        calvonor.SingletonMono<SaveManager>.instance.saveUserData();
		hide();
		m_TitleTopScreen.showScreen();
	}
	
	/// <summary>
	/// 同意しないボタンが押された時の処理
	/// </summary>
	public void onDeclineButton()
	{
		m_DeclineDialog.show();
	}
	
	/// <summary>
	/// 利用規約を表示するダイアログに遷移するボタンが押された時の処理
	/// </summary>
	public void onUsePolicyButton()
	{
		m_PolicyDialog.show();
	}
	
	/// <summary>
	/// 表示
	/// </summary>
	public void show()
	{
		// The shared background is shown before the dialog and hidden after it, so it is not left
		// visible without the dialog.
		m_CommonBg.SetActive(true);
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 非表示
	/// </summary>
	public void hide()
	{
		gameObject.SetActive(false);
		m_CommonBg.SetActive(false);
	}
}
