/*
 * Shows a dialog for one received gift: its icon, its name with count and unit, and an OK button
 * that runs the caller's callback, plays the receive sound and hides the dialog. Awake looks up
 * the children and sets up colliders, Start fills the title from fixed text data, and show is
 * called once for each gift.
 */
using UnityEngine;

public class HomeGiftFirstDialog : MonoBehaviour
{
	UILabel m_Title;
	UILabel m_Explain;

	UISprite m_Icon;
	ItemIconLoader m_IconLoader;

	UIButton m_OkButton;
	
	public System.Action okButtonCallBack;

	void Awake ()
	{
		// collision.
		var ccSprite = transform.FindChild ("CollisionArea").GetComponent<UISprite> ();
		// With no atlas the sprite draws no image, while its collider, sized to the screen
		// constant, still catches touches.
		ccSprite.atlas = null;
		ccSprite.GetComponent<BoxCollider> ().size = GlobalDefine.SCREEN_COLLIDER_SIZE;

		m_Title = transform.FindChild ("Title").GetComponent<UILabel> ();
		m_Explain = transform.FindChild ("Body1").GetComponent<UILabel> ();
		m_Icon = transform.FindChild ("Item1/ItemIcon").GetComponent<UISprite> ();
		m_OkButton = transform.FindChild ("OkSmall").GetComponent<UIButton> ();
		
		var bg = transform.FindChild ("DialogBg").GetComponent<UISprite> ();
		var bgCollider = bg.gameObject.AddComponent<BoxCollider> ();
		// The background gets its own collider matching the sprite's size, and the sprite keeps it
		// resized.
		bgCollider.size = bg.localSize;
		bg.autoResizeBoxCollider = true;

		m_IconLoader = gameObject.AddComponent<ItemIconLoader>();
		transform.GetComponent<UIPanel> ().depth = 4;
	}

	void Start ()
	{
		m_Title.text = FixedData.instance.textData.findFromDefineName ("MSG_HOME_PRESENT_ITEM_RECEIVE").message;
	}
	
	//====================================================================================================
	// Show
	//====================================================================================================
	
	public void show (HomeGiftListObj i_ListObj, System.Action okButtonCallBack)
	{
		this.okButtonCallBack = okButtonCallBack;
		
		int iconCategoryId = i_ListObj.present.categoryId;
		int iconItemId = i_ListObj.present.itemId;
		m_IconLoader.loadIcon (m_Icon, iconCategoryId, iconItemId);
		
		// For example, name "Potion", count 3 and unit "pcs" give "Potion 3pcs", with no space
		// before the unit.
		m_Explain.text = i_ListObj.itemName + " " + i_ListObj.itemNum.ToString () + i_ListObj.itemUnit;
		
		// Set replaces the previous handler, so repeated show calls leave one; the callback runs
		// before the sound and hide.
		EventDelegate.Set (m_OkButton.onClick, () => {
			okButtonCallBack ();
			CommonSEPlayer.findComponent ().playRecieveGift ();
			this.hide ();
		});
		
		gameObject.SetActive (true);
	}
	
	//====================================================================================================
	// Hide
	//====================================================================================================
	
	public void hide ()
	{
		gameObject.SetActive (false);
	}
}
