/*
 * Runs the title information screen. Awake attaches the dialog and list components to its children
 * and keeps a reference to the shared common background. showList and hideList toggle this screen,
 * its caption and that background together, and moveToBack hides the screen after the base
 * behaviour runs.
 */
using UnityEngine;
using System.Collections;

public class TitleInformationScreen : ScreenBase
{
	public TitleInfoDialog m_InformationDialog;
	public TitleInformationList m_InformationList;
	public GameObject m_CommonBgObj;
	public CommonBg m_CommonBg;

	protected override void Awake()
	{
		base.Awake();

		m_InformationDialog = transform.Find("Information").gameObject.AddComponent<TitleInfoDialog>();
		m_InformationList = transform.Find("InformationList/ScrollView").gameObject.AddComponent<TitleInformationList>();
		
		m_CommonBg = GameObject.Find("CommonCommonBgSD.psd").GetComponent<CommonBg>();
		
		m_CommonBgObj = m_CommonBg.gameObject;
	}
	
	public IEnumerator setUp()
	{
		yield return null;
	}
	
	public void showList()
	{
		showCaption();
		m_InformationList.showInfoList();
		m_InformationDialog.hide();
		gameObject.SetActive(true);
		m_CommonBgObj.SetActive(true);
		// The shared background's panel is kept at depth 2 while the list is shown.
		m_CommonBg.panel.depth = 2;
	}
	
	public void hideList()
	{
		gameObject.SetActive(false);
		hideCaption();
		m_CommonBgObj.SetActive(false);
	}
	
	public override void moveToBack()
	{
		base.moveToBack();
		hideList();
	}
	
	public override void showCaption()
	{
		captionRoot.titleInformationCaption.show(this);
	}
}
