/*
 * Drives one mission row. initialize caches the row's labels, icons and button, along with the
 * shared detail dialog. setUp then attaches the mission component named by the mission's type id,
 * fills in the title, progress and clear icons, and wires the button to open the dialog. setData
 * later refreshes only the mission component.
 */
using UnityEngine;

public class HomeMissionListObj : MonoBehaviour
{
	/// <summary> ミッションダイアログ </summary>
	public HomeMissionDialog m_MissionDialog;
	
	/// <summary> ミッションテキスト </summary>
	public UILabel m_HavingText;
	/// <summary>  表示用の達成数 </summary>
	public UILabel m_AchievementNum;
	/// <summary> 受け取り済みオンオフ </summary>
	public UISprite m_MissionClearOn;
	public UISprite m_MissionClearOff;
	/// <summary> ダイアログ表示ボタン </summary>
	public UIButton m_ViewMissionDetailButton;
	
	/// <summary> 表示しているミッションの情報 </summary>
	public MissionTypeBase m_Mission;

	//--------------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	public void initialize () 
	{
		// GameObject.Find only sees active objects, so the mission screen object must be active
		// when a row is initialized.
		GameObject scene = GameObject.Find("HomeMissionListSD.psd").transform.Find("Mission").gameObject;
		m_MissionDialog = scene.transform.Find ("MissionDetailWindow").GetComponent<HomeMissionDialog>();
		m_HavingText = transform.FindChild ( "Text" ).GetComponent<UILabel> ();
		m_AchievementNum = transform.FindChild("AchievementNum").GetComponent<UILabel> ();
		m_MissionClearOn = transform.FindChild("MissionCliearIconOn").GetComponent<UISprite> ();
		m_MissionClearOff = transform.FindChild("MissionCliearIconOff").GetComponent<UISprite> ();
		m_ViewMissionDetailButton = gameObject.transform.Find ("ViewDetail").GetComponent<UIButton> ();
		// Lets a drag that starts on the detail button still scroll the list.
		m_ViewMissionDetailButton.gameObject.AddComponent<UIDragScrollView> ();
	}
	
	/// <summary>
	/// 一度だけ呼ばれて、UIリストのデータを設定する。
	/// </summary>
	/// <param name="i_MissionId">ミッションID</param>
	public void setUp (int i_MissionId, GlobalDefine.MissionOrderType i_OrderType) 
	{
		switch(i_OrderType)
		{
		case GlobalDefine.MissionOrderType.DAILY:
			FixedDailyMissionData.Param dailyMissionParam = 
				calvonor.SingletonMono<FixedData> .instance.dailyMissionData.findFromMissionId ( i_MissionId );
			m_Mission = 
				gameObject.AddComponent ( "MissionType" + dailyMissionParam.missionTypeId.ToString ( "000" ) )as MissionTypeBase;
			break;
			
		case GlobalDefine.MissionOrderType.FIXED:
			FixedMissionData.Param missionParam = 
				calvonor.SingletonMono<FixedData> .instance.missionData.findFromMissionId ( i_MissionId );
			m_Mission = 
				gameObject.AddComponent ( "MissionType" + missionParam.missionTypeId.ToString ( "000" ) )as MissionTypeBase;
			break;
		}
		// Must come before the clear, title and progress reads, which all take their values from
		// m_Mission.
		m_Mission.setData ( i_OrderType , i_MissionId );
		
		
		showClear(m_Mission.checkClear());
		
		//タイトル
		m_HavingText.text = m_Mission.missionTitle;
		
		//達成数
		updateProgressLabel ();
		
		// ダイアログデータと開くボタン設定
		EventDelegate.Set( m_ViewMissionDetailButton.onClick , delegate() {
			// m_Mission is read at click time, and EventDelegate.Set replaces any click handler
			// set earlier.
			m_MissionDialog.setData ( m_Mission );
			CommonSEPlayer.findComponent().playTap();
		});
	}
	
	//--------------------------------------
	
	/// <summary>
	/// 値を書き換える
	/// </summary>
	public void setData () 
	{
		m_Mission.resetInstance ();
	}
	
	/// <summary>
	/// 達成数を更新
	/// </summary>
	private void updateProgressLabel ()
	{
		//達成数
		if (m_Mission.progressNum > m_Mission.needNum) 
		{
			// Progress is capped at the goal; for example, 12 of 10 shows "10/10", while 3 of 10
			// shows "3/10".
			m_AchievementNum.text = string.Concat(m_Mission.needNum,"/",m_Mission.needNum);				
		} 
		else 
		{
			m_AchievementNum.text = string.Concat(m_Mission.progressNum,"/",m_Mission.needNum);	
		}
	}
	
	/// <summary>
	/// クリア表示切替
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	private void showClear (bool flag) 
	{
		//クリア表示
		m_MissionClearOn.gameObject.SetActive (flag);
		//クリアしていない表示
		m_MissionClearOff.gameObject.SetActive (!flag);
	}

	private void checkClear () 
	{
		m_Mission.checkClear ();
	}
}
