/*
 * Shows the detail popup for one notice and reports unread notices as opened. Awake connects the
 * scroll view to its bar and finds the notice list through HomeInformationScreen. It uses the
 * list's depth to place this popup above it. The close button and taps outside the dialog both
 * hide it with a cancel sound. show fills in the labels and activates the dialog. For an unread
 * notice it starts a coroutine that waits for the server's open request, then refreshes the
 * footer's home icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeInfoDialog : MonoBehaviour {
	UILabel m_Title;
	UILabel m_DateAt;
	UILabel m_Explain;
	UISprite m_NewIcon;
	UIButton m_CloseButton;
	UIScrollView m_DialogView;
	UIScrollBar m_DialogBar;
	FooterMenu		m_Footer;
	HomeInformationList m_MyList;

	void Awake()
	{
		m_DialogView = transform.FindChild("InformationBody/ScrollView").GetComponent<UIScrollView>();
		m_DialogBar = transform.FindChild("InfoDetailScrollBar").GetComponent<UIScrollBar>();
		// This depends on the screen having already assigned its list, which HomeInformationScreen
		// does before it adds this component.
		m_MyList = GameObject.Find("HomeInformationListSD.psd").GetComponent<HomeInformationScreen>().list;
		initializeDialogView();
		Transform item = m_DialogView.transform.FindChild("Items/Item");
		m_Title = item.transform.FindChild("Title").GetComponent<UILabel>();
		m_DateAt = item.transform.FindChild("Date").GetComponent<UILabel>();
		m_Explain = item.transform.FindChild("Body").GetComponent<UILabel>();
		m_NewIcon = item.transform.FindChild("NewIcon").GetComponent<UISprite>();
		// Letting the body label grow in height is what makes long notice text scrollable inside
		// the view.
		m_Explain.overflowMethod = UILabel.Overflow.ResizeHeight;

		Transform selectable = transform.FindChild("UnselectableArea");
		var outCollider = selectable.gameObject.AddComponent<OutOfAreaCollider>();
		outCollider.onClick = () =>
		{
			hide();
			CommonSEPlayer.findComponent().playCancel();
		};
		m_CloseButton = transform.FindChild("Close").GetComponent<UIButton>();
		EventDelegate.Set(m_CloseButton.onClick, ()=>
		                  {
			hide();
			CommonSEPlayer.findComponent().playCancel();
		});
		// The dialog panel sits one above the list's panel and its scroll view one above that. For
		// example, a list depth of 5 gives depths of 6 and 7.
		gameObject.GetComponent<UIPanel>().depth = m_MyList.GetComponent<UIPanel>().depth + 1;
		UIPanel panel = transform.FindChild("InformationBody/ScrollView").GetComponent<UIPanel>();
		panel.depth = gameObject.GetComponent<UIPanel>().depth + 1;

		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
	}
	public void show(NoticeData i_Data)
	{
		m_DialogBar.alpha = m_DialogView.canMoveVertically ? 0f : 1f;
		m_Title.text = i_Data.title;	
		m_Explain.text = i_Data.explain;
		// The two formats together produce a date and time such as "yyyy/MM/dd HH:mm", with a
		// single space between them.
		m_DateAt.text = i_Data.receiveAt.ToString("yyyy/MM/dd");
		m_DateAt.text += i_Data.receiveAt.ToString(" HH:mm");
		m_NewIcon.enabled = !i_Data.isOpen;;
		
		gameObject.SetActive(true);
		
		// Called after activation so each newly shown notice starts from the top of the scroll
		// view.
		m_DialogView.ResetPosition();
		if(!i_Data.isOpen)
		{
			StartCoroutine(requestOpenNotice(i_Data));
		}
	}
	IEnumerator requestOpenNotice(NoticeData i_Data)
	{
		yield return StartCoroutine(WebAPI.instance.requestHomeOpenNotice(i_Data.uniqueId, null));
		// When the web layer sets pushDialogDispose after the request, the footer icon is left
		// unchanged.
		if(WebAPI.instance.pushDialogDispose) yield break;
		m_Footer.updateHomeIcon();
	}
	public void hide()
	{
		gameObject.SetActive(false);
		m_NewIcon.enabled = false;
	}
	void initializeDialogView()
	{
		m_DialogView.verticalScrollBar = m_DialogBar;
		m_DialogView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
		m_DialogView.disableDragIfFits = true;
		m_DialogBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
	}
}
