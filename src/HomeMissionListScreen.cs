/*
 * Runs the mission screen. Awake attaches the list and detail dialog components, finds the shared
 * background and footer, sets the panel depths and attaches the scroll bar. showScreen goes
 * through showList, which rebuilds the list each time the screen appears.
 */
using UnityEngine;

public class HomeMissionListScreen : ScreenBase
{
	/// <summary> トップページ </summary>
	public GameObject m_HomeTopScreen;
	/// <summary> ミッションリスト </summary>
	public HomeMissionList m_MissionList;
	/// <summary> ダイアログ </summary>
	public HomeMissionDialog m_MissionDialog;
	
	private CommonBg m_CommonBg;
	private FooterMenu m_Footer; public FooterMenu footer { get { return m_Footer; } }
	
	/// <summary>
	/// Awake .
	/// </summary>
	protected override void Awake () 
	{
		base.Awake ();
		
		m_MissionDialog = transform.Find ("Mission/MissionDetailWindow").gameObject.AddComponent<HomeMissionDialog> () ;
		m_MissionList = transform.Find ("MissionList/ScrollView").gameObject.AddComponent<HomeMissionList> () ;
		m_CommonBg = GameObject.Find ("CommonCommonBgSD.psd").GetComponent<CommonBg> ();
		m_HomeTopScreen = GameObject.Find("HomeTopSD.psd");
		m_Footer = GameObject.Find ("CommonFooterMenuSD.psd").GetComponent<FooterMenu> ();
		
		//表示順の設定
		const int depth = 3;
		// Panel depths are background 2, screen and list 3, and the Mission panel holding the
		// dialog 4, so the dialog draws above the list and the background below it.
		gameObject.GetComponent<UIPanel>().depth = depth;
		m_MissionList.GetComponent<UIPanel>().depth = depth;
		m_CommonBg.panel.depth = depth-1;
		transform.Find ( "Mission" ).gameObject.GetComponent<UIPanel>().depth = depth+1;
		
		//初期化
		m_CommonBg.hide ();
		
		// Must run before any showList call, because createList reads the scroll bar value.
		m_MissionList.atachScrollBar ( depth );
		
		m_MissionDialog.hide ();
	}
	
	private void OnDisable () 
	{
		//表示中キャプション消去
		hideCaption ();
	}
	
	/// <summary>
	/// リスト画面を表示
	/// </summary>
	public void showList () 
	{
		gameObject.SetActive ( true );
		
		m_CommonBg.show (2);
		m_MissionDialog.hide ();
		
		// Hides the dialog first, then rebuilds the rows and resets the scroll position.
		m_MissionList.showMissionList ();
	}
	
	public override void showScreen()
	{
		base.showScreen ();
		
		//画面切り替え時は実装されているShowListを実行
		showList ();
		
		HelpMessage footerMessageCtrl = m_Footer.footerMessage;
		footerMessageCtrl.loadMessage("MSG_FOOTER_HOME_MISSION");
	}
	
	/// <summary>
	/// ダイアログを表示
	/// </summary>
	public void showDialog () 
	{
		gameObject.SetActive ( true );
		
		// After the dialog is shown, the list panel is dropped to depth -1, behind the other
		// panels, so the list underneath cannot be touched.
		m_MissionDialog.show ();
		
		//下のリストが触られない用にする。
		m_MissionList.gameObject.GetComponent<UIPanel>().depth = -1;
	}
	
	public override void hideScreen()
	{
		
		m_CommonBg.hide ();
		base.hideScreen ();
	}
	
	public override void showCaption()
	{
		captionRoot.homeMissionCaption.show ( this , null );
	}

	private void fixedColliderActive ( bool flag ) 
	{
		BoxCollider[] colliders = GameObject.Find("FixedMenu").GetComponentsInChildren<BoxCollider>();
		
		foreach ( BoxCollider collider in colliders ) 
		{
			collider.enabled = flag;
		}
	}
}//class HomeMissionlScreen
