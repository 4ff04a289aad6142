/*
 * Shows the details of one mission and lets the player claim its reward. setData takes a
 * MissionTypeBase and fills the title, explanation and progress. It then switches the receive
 * blocker and the clear icons from checkClear() and loads four reward slots. Receive asks
 * HomeMissionList to achieve the mission with receiveCallback. That callback shows the gift
 * dialog, destroys the mission's list row, rebuilds the list and refreshes the footer. Closing the
 * gift dialog then refreshes the header. Awake and Start find other scene objects by name, so
 * those objects must exist when this dialog loads.
 */
using UnityEngine;

public class HomeMissionDialog : MonoBehaviour {
	
        public HomeMissionList m_MissionList;
        public HeaderUserStatusSetter m_Header;
        
		///完了時表示用のゲームオブジェクト
        public GameObject m_UnselectableObj;
		public GameObject m_MissionCliearIconOn;
		public GameObject m_MissionCliearIconOff;
		
        ///表示物
        public UISprite[] m_RewardIcon;
        public UILabel[] m_RewardNum;
        
        public UILabel m_Title;
        public UILabel m_Explain;
        public UILabel m_Progress;
        
		///操作対象
       public HomeMissionListObj m_MissionObj;
       public HomeMissionListScreen m_MissionScreen;
		
		public MissionTypeBase m_Mission;
		private CommonGiftDialog m_GiftDialog;
		
		public ItemIconLoader m_ItemIconLoader;
		
		OutOfAreaCollider m_OutOfAreaColl;
		
		FooterMenu m_Footer;
		

	void Awake () {
			m_Header = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();

			m_MissionCliearIconOn = transform.FindChild("MissionCliearIconOn").gameObject;
			m_MissionCliearIconOff = transform.FindChild("MissionCliearIconOff").gameObject;

			m_Title = transform.FindChild("Text").GetComponent<UILabel>();
			m_Explain = transform.FindChild("ExplainText").GetComponent<UILabel>();
			m_Progress = transform.FindChild("AchievementNum").GetComponent<UILabel>();
			

			UISprite unselectableObj = transform.FindChild("ReceiveItemUnselectable").GetComponent<UISprite>();
			BoxCollider receiveBtnColl = transform.FindChild("ReceiveItem").GetComponent<BoxCollider>();
			this.m_UnselectableObj = unselectableObj.gameObject;

					BoxCollider unselectableColl = unselectableObj.gameObject.AddComponent<BoxCollider>();
					// The blocker's collider is 2 units wider and taller than the receive
					// button's, so a 100×40 button collider gives a 102×42 blocker. While the
					// blocker is active it covers the button's hit area.
					unselectableColl.size = new Vector3(receiveBtnColl.size.x + 2, receiveBtnColl.size.y + 2, receiveBtnColl.size.z);


			m_MissionScreen = GameObject.Find("HomeMissionListSD.psd").GetComponent<HomeMissionListScreen>();
			m_GiftDialog = GameObject.Find("CommonGiftDialogSD.psd").GetComponent<CommonGiftDialog>();

			// The four slots map to the children Item1 to Item4, and loadIcon reads reward indexes
			// 0 to 3.
			m_RewardIcon = new UISprite[4];
			m_RewardNum = new UILabel[4];
			
			for(int i = 0; i < m_RewardIcon.Length;i++){
				m_RewardIcon[i] = transform.Find("Item"+(i+1).ToString()+"/ItemIcon").GetComponent<UISprite>();
				m_RewardNum[i] = transform.Find("Item"+(i+1).ToString()+"/ItemNum").GetComponent<UILabel>();
			}
			
			m_ItemIconLoader = gameObject.AddComponent<ItemIconLoader>();
		
		        UISprite target = transform.FindChild("DialogBg").GetComponent<UISprite>();
				
		        BoxCollider col = target.gameObject.AddComponent<BoxCollider>();
		        col.size = target.localSize;
				
		        target.autoResizeBoxCollider = true;
				
				Transform unselectableArea = transform.FindChild("UnselectableArea");
				m_OutOfAreaColl = unselectableArea.gameObject.AddComponent<OutOfAreaCollider>();
				// A tap outside the dialog acts like the Close button.
				m_OutOfAreaColl.onClick = ()=>{
					CommonSEPlayer.findComponent().playCancel();
					hide();
				};
				
				UIButton closeBtn = transform.FindChild("Close").GetComponent<UIButton>();
				EventDelegate.Set(closeBtn.onClick,()=>{
					CommonSEPlayer.findComponent().playCancel();
					hide();
				});

					UIButton receiveBtn = transform.FindChild("ReceiveItem").GetComponent<UIButton>();
					EventDelegate.Set(receiveBtn.onClick,()=>{
						CommonSEPlayer.findComponent().playTap();
						onReceive();
					});
				

				m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
    }

    void Start ()
    {
    	// m_MissionList stays null until Start runs, so onReceive depends on Start having run
    	// first.
    	m_MissionList = GameObject.Find("MissionList").transform.Find("ScrollView").GetComponent<HomeMissionList>();
    }

	public void setData(MissionTypeBase i_Mission){
		
		// show() comes first: activating a dialog that has never been active runs Awake, which
		// fills the fields the later steps use.
		show();
		// Calling checkForce(false) restores the Close button that a forced display would have
		// hidden.
		checkForce(false);
		m_Mission = i_Mission;
		
		// This row component is kept so that receiveCallback can destroy the row and read its
		// reward id.
		m_MissionObj = i_Mission.gameObject.GetComponent<HomeMissionListObj>();
		
		setLabel();
		
		checkComplete(m_Mission.checkClear());
		
			loadIcon(m_Mission.rewardId);
	}
	
	public void setLabel(){
		m_Title.text = m_Mission.missionTitle;
		
		m_Explain.text = m_Mission.missionExplain;
		
		updateProgressLabel();
	}
	
	public void checkComplete(bool i_IsClear){
		// A cleared mission hides the blocker so the receive button can be tapped. An uncleared
		// mission shows the blocker over the button.
		if(i_IsClear){
			m_UnselectableObj.SetActive(false);
			
			showCompleteIcon(true);
	
		}else{
			m_UnselectableObj.SetActive(true);
			
			showCompleteIcon(false);
		}

	}
	
	private void updateProgressLabel(){
		// Progress is capped at the goal, so a progressNum of 7 with a needNum of 5 shows "5/5".
		if(m_Mission.progressNum > m_Mission.needNum){
			m_Progress.text = m_Mission.needNum + "/" + m_Mission.needNum;
		}else{
			m_Progress.text = m_Mission.progressNum + "/" + m_Mission.needNum;
		}
	}
	
	private void checkForce(bool flag){
		var close = transform.FindChild("Close").gameObject;
			
		if(flag){
			// A true flag hides the list screen's caption and the Close button, leaving the
			// outside tap and the receive button as ways out.
			m_MissionScreen.hideCaption();
			close.SetActive(false);
		}else{
			close.SetActive(true);
		}
	}
	
	///ダイアログを表示する
    public void show() {
        this.gameObject.SetActive(true);
    }

    ///ダイアログを隠す
    public void hide() {
        this.gameObject.SetActive(false);
    }
	
	///報酬受け取り
	public void onReceive() {
		m_MissionList.requestMissionAchieve(m_Mission,receiveCallback);

		// The dialog hides at once, without waiting for the request; receiveCallback runs later on
		// the fields that are set now.
		hide();
	}
	
	public void receiveCallback(){
		// The reward id is read through the row's own mission, and the row is destroyed only after
		// the gift dialog has been started.
		showItemReceivenDialog(m_MissionObj.m_Mission.rewardId);
		Destroy(m_MissionObj.gameObject);
		// After the row is destroyed, createList rebuilds the list and the footer's home icon is
		// refreshed.
		m_MissionList.createList();
		m_Footer.updateHomeIcon();
	}
	
	public void showCompleteIcon(bool flag){
		m_MissionCliearIconOn.SetActive(flag);
		m_MissionCliearIconOff.SetActive(!flag);
		
	}
	
	private void loadIcon(int i_RewardId){
		FixedMissionRewardData.Param missionRewardData = calvonor.SingletonMono<FixedData>.instance.missionRewardData.findFromRewardId(i_RewardId);
		
		for(int i = 0; i < m_RewardIcon.Length;i++){

			// Each slot's parent is activated and its icon is loaded from the reward data on every
			// call, even when that slot's count is zero.
			m_RewardIcon[i].transform.parent.gameObject.SetActive(true);
			

			m_ItemIconLoader.loadIcon(m_RewardIcon[i],missionRewardData.categoryId[i],missionRewardData.itemId[i]);
		

			m_RewardNum[i].gameObject.SetActive(false);
			// The count label is shown only for a positive count, so a count of 3 shows "x3" and a
			// count of 0 hides the label.
			if(missionRewardData.itemNum[i] > 0){
				m_RewardNum[i].gameObject.SetActive(true);
				m_RewardNum[i].text = "x" + missionRewardData.itemNum[i];
			}

		}
		
	}
	
    private void showItemReceivenDialog(int i_RewardId){
  		// updateHeader is passed as showReward's callback, so the resource and coin displays
  		// refresh from that dialog.
  		m_GiftDialog.showReward(i_RewardId,"MSG_HOME_MISSION_PRESENT_RECEIVE",()=>{
			updateHeader();
  		});
	}


    private void showPresentCapMaxDialog()
    {
        // This uses the shared small confirm dialog with the "MSG_HOME_MISSION_PRESENT_MAX" text,
        // and its OK button only hides the dialog.
        var dialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;

        dialog.SetTextFromDefine("MSG_HOME_MISSION_PRESENT_MAX");
        

        EventDelegate.Set(dialog.buttonOk.onClick, () =>
        {
            dialog.HideDialog();
        });

        ///表示
        dialog.ShowDialogOk();
    }
    
    private void updateHeader(){
    	m_Header.updateManureAndWater();
		m_Header.updateCoin();
    }
	
}
