/*
 * Shows a popup for up to two gifts in two label and icon slots. initialize() must run first: it
 * builds the two-slot arrays from child paths, adds a background collider and an icon loader, sets
 * the panel depth and wires the OK button to hide() and the gift sound. show() walks parallel
 * arrays, skips entries with any zero field, and fills the slots in order through setupData.
 * hide() runs the optional callback before deactivating.
 */
using UnityEngine;
using calvonor;
using System;

public class GiftTwoDialog : MonoBehaviour
{
	UILabel m_Title;
	UILabel[] m_Body;
	UISprite[] m_ItemIcon;
	UIButton m_OkSmall;
	UIPanel m_Panel;
	ItemIconLoader m_IconLoader;

	public Action hideCallBack{
		set{
			m_HideCallBack = value;
		}
	}
	Action m_HideCallBack;
	
	CommonSEPlayer m_SEPlayer;

    public UILabel title{
		get{
			return m_Title;
		}
	}

	public UILabel[] body {
		get{ 
			return m_Body; 
		}
	}

	public UISprite[] itemIcon{ 
		get { 
			return m_ItemIcon; 
		}
	}

	public UIButton okButton{ 
		get{ 
			return m_OkSmall; 
		}
	}
	
	public void initialize(){
		m_Body = new UILabel[2];
		m_ItemIcon = new UISprite[2];

		m_Body[0] = transform.FindChild("Body1").GetComponent<UILabel>();
		// The second label slot is read from the child path "Body", as written.
		m_Body[1] = transform.FindChild("Body").GetComponent<UILabel>();
		m_ItemIcon[0] = transform.FindChild("Item1/ItemIcon").GetComponent<UISprite>();
		m_ItemIcon[1] = transform.FindChild("Item2/ItemIcon").GetComponent<UISprite>();
		m_OkSmall = transform.FindChild("OkSmall").GetComponent<UIButton>();
		m_Title = transform.FindChild("Title").GetComponent<UILabel>();

		UISprite bg = transform.FindChild("DialogBg").GetComponent<UISprite>();
		var col = bg.gameObject.AddComponent<BoxCollider>();
		col.size = bg.localSize;

		m_IconLoader = this.gameObject.AddComponent<ItemIconLoader>();
		m_Panel = transform.GetComponent<UIPanel>();

		m_Panel.depth = 10;
		m_SEPlayer = CommonSEPlayer.findComponent();

		// The callback lives in hide() itself, so both this button and any direct hide() call
		// invoke it.
		EventDelegate.Set(okButton.onClick, () => {
			hide();
			m_SEPlayer.playRecieveGift();
		});
	}

	/// <summary>
	/// The loop runs to categoryId.Length, so itemId and itemNum must be at least that long.
	/// Skipped entries do not use a slot: for categories {0,3,2} the second entry fills slot 0 and
	/// the third fills slot 1. At most two entries may pass the checks, and slots not written keep
	/// their earlier text and icon.
	/// </summary>
	public void show(int[] categoryId , int[] itemId , int[] itemNum){

		int count = 0;
		for(int i = 0; i < categoryId.Length; i++){
			if(categoryId[i] == 0){ continue;}
			if(itemId[i] == 0 ){ continue; }
			if(itemNum[i] == 0) { continue; }
			count++;
			setupData( count , categoryId[i] , itemId[i] , itemNum[i]);
		}

		show();

	}
	public void show(){
		this.gameObject.SetActive(true);
	}

	public void hide(){
		if(m_HideCallBack != null){
			m_HideCallBack();
		}
		this.gameObject.SetActive(false);
	}



	/// <summary>
	/// itemCount is 1-based; it is the running count from show().
	/// </summary>
	void setupData(int itemCount , int categoryId , int itemId , int itemNum){
		string name = string.Empty;
		FixedItemData.Param itemParam = null;
		FixedCardData.Param cardParam = null;
		FixedSeedData.Param seedParam = null;
		switch( (GlobalDefine.CategoryType)categoryId){
			case GlobalDefine.CategoryType.CARD:
				cardParam = SingletonMono<FixedData>.instance.cardData.findFromCardId(itemId);
				name = cardParam.cardName;
				break;
			
			case GlobalDefine.CategoryType.SEED:
				seedParam = SingletonMono<FixedData>.instance.seedData.findFromSeedId(itemId);
				name = seedParam.seedName;
				break;
			case GlobalDefine.CategoryType.GEM:
			case GlobalDefine.CategoryType.ITEM:
				itemParam = SingletonMono<FixedData>.instance.itemData.findFromItemId(categoryId , itemId);
				name = itemParam.name + " " + itemNum.ToString() + itemParam.unit;
				break;

			// An unknown category leaves the name empty, so that slot's label is cleared, but its
			// icon is still loaded.
			default:
			break;
		}

		m_Body[itemCount-1].text = name;
		m_IconLoader.loadIcon(m_ItemIcon[itemCount-1] , categoryId , itemId);
	}
}
