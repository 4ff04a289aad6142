/*
 * Displays one row of the notice list and opens the detail dialog for it. setUp stores the notice,
 * fills in its title and date, and shows either the read or the unread icon. Clicking ViewDetail
 * marks the row as read on screen and passes the stored notice to the shared dialog. noticeData
 * and receiveAt depend on setUp having been called.
 */
using UnityEngine;

public class HomeInfoListObj : MonoBehaviour 
{
	HomeInfoDialog m_Dialog;

	UISprite m_NewIcon;
	UISprite m_MarkRead;
	UILabel m_DateAt;
	UILabel m_Title;
	NoticeData m_NoticeData;
	public NoticeData noticeData
	{
		get { return m_NoticeData; }
	}
	public System.DateTime receiveAt
	{
		get { return noticeData.receiveAt; }
	}
	void Awake()
	{
		m_DateAt = transform.FindChild("date").GetComponent<UILabel>(); 
		m_Title = transform.FindChild("Text").GetComponent<UILabel>(); 
		m_NewIcon = transform.FindChild("NewIcon").GetComponent<UISprite>(); 
		m_MarkRead = transform.FindChild("MarkRead").GetComponent<UISprite>();
		// The dialog is found by its path under the information screen object, so that object must
		// exist when this row wakes.
		m_Dialog = GameObject.Find("HomeInformationListSD.psd").transform.Find("InformationList/InformationDetailWindow").GetComponent<HomeInfoDialog>();
		
		UIButton mButton = transform.FindChild("ViewDetail").GetComponent<UIButton>();
		EventDelegate.Set(mButton.onClick, ()=>
		                  {
			open();
			m_Dialog.show(m_NoticeData);
			CommonSEPlayer.findComponent().playTap();
		});
	}
	public void setUp(NoticeData i_NoticeData)
	{
		m_NoticeData = i_NoticeData;
		m_Title.text = i_NoticeData.title;
		m_DateAt.text = i_NoticeData.receiveAt.ToString("yyyy/MM/dd");
		m_DateAt.text += i_NoticeData.receiveAt.ToString(" HH:mm");
		
		setNewIcon();
	}
	void open()
	{ 
		// Only the icons change here. Recording the notice as opened on the server is left to the
		// dialog's show.
		m_NewIcon.enabled = false;
		m_MarkRead.enabled = true;
	}
	//既読未読情報をアイコンに反映
	void setNewIcon()
	{
		m_MarkRead.enabled = m_NoticeData.isOpen;
		m_NewIcon.enabled = !m_NoticeData.isOpen;
	}
}
