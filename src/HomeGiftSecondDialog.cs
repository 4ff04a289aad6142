/*
 * Shows a two-slot login bonus popup. Awake caches the title, the slot labels, the icon sprites
 * and the OK button from named child objects, and gives the dialog colliders that catch touches.
 * showLoginBonus then looks up the reward id in the fixed mission reward data, fills each slot,
 * wires OK to close the dialog and play a sound, and activates the object.
 */
using UnityEngine;

public class HomeGiftSecondDialog : MonoBehaviour {
	
	private UILabel m_Title;
	private UILabel[] m_Explain;
	private UISprite[] m_Icon;
	private UIButton m_OkButton;
	
	ItemIconLoader m_IconLoader;
	
	void Awake () {
		// With its atlas cleared this sprite draws nothing, but its collider, sized to
		// GlobalDefine.SCREEN_COLLIDER_SIZE, still takes touches that would reach whatever lies
		// behind the dialog.
		UISprite collisionArea = transform.FindChild("CollisionArea").GetComponent<UISprite>();
		collisionArea.atlas = null;
		collisionArea.GetComponent<BoxCollider>().size = GlobalDefine.SCREEN_COLLIDER_SIZE;
		
		m_IconLoader = gameObject.AddComponent<ItemIconLoader>();
		
		m_Explain = new UILabel[2];
		m_Icon = new UISprite[2];
		
		// Slot 0 pairs the "Body1" label with Item1, and slot 1 pairs "Body" with Item2.
		m_Explain[0] = transform.FindChild("Body1").GetComponent<UILabel>();
		m_Icon[0] = transform.FindChild("Item1/ItemIcon").GetComponent<UISprite>();
		
		m_Explain[1] = transform.FindChild("Body").GetComponent<UILabel>();
		m_Icon[1] = transform.FindChild("Item2/ItemIcon").GetComponent<UISprite>();
		
		m_Title = transform.FindChild("Title").GetComponent<UILabel>();
		
		m_OkButton = transform.FindChild("OkSmall").GetComponent<UIButton>();
		
        UISprite target = transform.FindChild("DialogBg").GetComponent<UISprite>();
		
        BoxCollider col = target.gameObject.AddComponent<BoxCollider>();
        // autoResizeBoxCollider keeps this collider matched to the background sprite if the
        // sprite's size changes later.
        col.size = target.localSize;
		
        target.autoResizeBoxCollider = true;
		
        transform.GetComponent<UIPanel>().depth = 4;
	}
	
	public void showLoginBonus(int i_RewardId){
		
		FixedMissionRewardData.Param missionRewardData = calvonor.SingletonMono<FixedData>.instance.missionRewardData.findFromRewardId(i_RewardId);
		FixedTextData textData = calvonor.SingletonMono<FixedData>.instance.textData;
		FixedItemData itemData = calvonor.SingletonMono<FixedData>.instance.itemData;
		
		m_Title.text = textData.findFromDefineName("LOGIN_BONUS_TITLE").message;
		
		
		// The loop reads reward entries 0 and 1, so the reward's categoryId, itemId and itemNum
		// arrays need at least two entries.
		for(int i = 0; i < m_Icon.Length;i++){
			// A category of 0 marks an empty slot. Its text is cleared and its icon hidden, not
			// reloaded.
			if(missionRewardData.categoryId[i] != 0){
				m_Explain[i].text = itemData.findFromItemId(missionRewardData.categoryId[i],missionRewardData.itemId[i]).name;
				// A reward of 3 of an item shows its name followed by " 3".
				m_Explain[i].text += " " + missionRewardData.itemNum[i];
				m_Icon[i].enabled = true;
				m_IconLoader.loadIcon(m_Icon[i],missionRewardData.categoryId[i],missionRewardData.itemId[i]);
			}else{
				m_Explain[i].text = string.Empty;
				m_Icon[i].enabled = false;
			}

		}
		
		// EventDelegate.Set replaces any earlier handler, so showing the dialog again does not
		// stack extra OK actions.
		EventDelegate.Set(m_OkButton.onClick,()=>{
			hide();
			CommonSEPlayer.findComponent().playRecieveGift();
		});

		show();
	}
	
	  	  ///ダイアログを表示する
    public void show() {
        this.gameObject.SetActive(true);
    }

    ///ダイアログを隠す
    public void hide() {
        this.gameObject.SetActive(false);
    }
	
}
