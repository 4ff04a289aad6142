/*
 * Shows a single-gift popup. initialize() must run first: it finds the child widgets by path, adds
 * a background collider and an icon loader, sets the panel depth and wires the OK button. Each
 * show overload activates the object, then fills the body label and loads the icon for the given
 * category and item; the OK button runs the optional hide callback, hides the dialog and plays the
 * gift sound.
 */
using UnityEngine;
using calvonor;
using System;

public class GiftOneDialog : MonoBehaviour
{
	UILabel m_Title;
	UILabel m_Body;
	UISprite m_ItemIcon;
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

	public UILabel body {
		get{ 
			return m_Body; 
		}
	}

	public UISprite icon{ 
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
		m_Body = transform.FindChild("Body1").GetComponent<UILabel>();
		m_ItemIcon = transform.FindChild("Item1/ItemIcon").GetComponent<UISprite>();
		m_OkSmall = transform.FindChild("OkSmall").GetComponent<UIButton>();
		m_Title = transform.FindChild("Title").GetComponent<UILabel>();

		UISprite bg = transform.FindChild("DialogBg").GetComponent<UISprite>();
		var col = bg.gameObject.AddComponent<BoxCollider>();
		// The added collider is sized to the background sprite's localSize so it covers the whole
		// dialog background.
		col.size = bg.localSize;

		m_IconLoader = this.gameObject.AddComponent<ItemIconLoader>();
		m_Panel = transform.GetComponent<UIPanel>();

		m_Panel.depth = 10;

		m_SEPlayer = CommonSEPlayer.findComponent();

		// EventDelegate.Set replaces any handlers already on onClick, so calling initialize()
		// twice does not stack clicks; the callback runs before the object is deactivated.
		EventDelegate.Set(okButton.onClick , () => {
			if(m_HideCallBack != null){
				m_HideCallBack();
			}
			hide();
			m_SEPlayer.playRecieveGift();
		});
	}

	/// <summary>
	/// If any argument is zero, this returns before activating, and the dialog keeps its current
	/// state and text.
	/// </summary>
	public void show(int categoryId , int itemId , int itemNum){
		if(categoryId == 0){ return;}
		if(itemId == 0 ){ return; }
		if(itemNum == 0) { return; }
		

		show();


		// The int is cast to the enum; a category with no case falls to default, so the body keeps
		// its previous text while the icon is still loaded.
		switch( (GlobalDefine.CategoryType)categoryId){
			case GlobalDefine.CategoryType.CARD:
				m_Body.text = SingletonMono<FixedData>.instance.cardData.findFromCardId(itemId).cardName;
			break;
			
			case GlobalDefine.CategoryType.SEED:
				setSeedData(itemId);
				m_Body.text = SingletonMono<FixedData>.instance.seedData.findFromSeedId(itemId).seedName;
			break;
			case GlobalDefine.CategoryType.GEM:
			case GlobalDefine.CategoryType.ITEM:
				// GEM and ITEM share one lookup keyed by category and id; name "Gem", itemNum 5
				// and unit "pcs" give "Gem 5pcs", with no space before the unit.
				FixedItemData.Param itemParam = SingletonMono<FixedData>.instance.itemData.findFromItemId(categoryId , itemId);
				m_Body.text = itemParam.name + " " + itemNum.ToString() + itemParam.unit;
			break;

			default:
			break;
		}


		m_IconLoader.loadIcon(m_ItemIcon , categoryId , itemId);
	}

	/// <summary>
	/// Takes name, count and unit ready-made from the list object, with none of the zero checks of
	/// the id overload.
	/// </summary>
	public void show(HomeGiftListObj i_ListObj){
		show();

		int categoryId = i_ListObj.present.categoryId;
		int itemId = i_ListObj.present.itemId;

		m_IconLoader.loadIcon(m_ItemIcon, categoryId, itemId);
		m_Body.text = i_ListObj.itemName + " " + i_ListObj.itemNum.ToString() + i_ListObj.itemUnit;
	}


	/// <summary>
	/// Uses a count of 1, so an ITEM shows as "name 1unit".
	/// </summary>
	public void show(int categoryId , int itemId){
		show( categoryId, itemId , 1);
	}

	public void show(){
		this.gameObject.SetActive(true);
	}

	public void hide(){
		this.gameObject.SetActive(false);
	}

	void setSeedData(int seedId){
		FixedSeedData.Param param = SingletonMono<FixedData>.instance.seedData.findFromSeedId(seedId);
		m_Body.text = param.seedName;

	}
}
