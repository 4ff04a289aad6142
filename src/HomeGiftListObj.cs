/*
 * A single row of the present list. Awake caches the row's widgets, the header, an icon loader and
 * the parent list controller, and wires the receive button. setData stores the present, fills the
 * labels and icon, and derives the item name and unit from its category; updateLimitedDateLabel
 * writes the remaining time in one unit. Receiving sends this present's id through the parent
 * list, and on success the row shows the gift dialog and destroys itself.
 */
using UnityEngine;

public class HomeGiftListObj : MonoBehaviour
{
	private HomeGiftListController m_MyList;

	private Present m_Present;

	private UISprite m_ItemIcon;
	private UILabel m_Title;
	private UILabel m_Explain;
	private UILabel m_LimitedDate;
	private UIButton m_ReceiveButton;
	private HeaderUserStatusSetter m_Header;

	private ItemIconLoader m_ItemIconLoader;

	private FixedTextData m_DialogMessageData;

	private string m_ItemName;
	private string m_ItemUnit;

	public Present present
	{
		get { return m_Present; }
	}
	private FixedItemData itemData
	{
		get { return calvonor.SingletonMono<FixedData>.instance.itemData; }
	}
	private FixedSeedData seedData
	{
		get { return calvonor.SingletonMono<FixedData>.instance.seedData; }
	}
	private FixedCardData cardData
	{
		get { return calvonor.SingletonMono<FixedData>.instance.cardData; }
	}

	public string itemName
	{
		get { return m_ItemName; }
	}
	public string itemUnit
	{
		get { return m_ItemUnit; }
	}
	public int itemNum
	{
		get { return present.num; }
	}

	private void Awake()
	{
		m_ItemIcon = transform.FindChild( "ItemIcon" ).GetComponent<UISprite>();
		m_Title = transform.FindChild( "GiftName" ).GetComponent<UILabel>();
		m_Explain = transform.FindChild( "GiftText" ).GetComponent<UILabel>();
		m_LimitedDate = transform.FindChild( "LimitedText" ).GetComponent<UILabel>();
		m_ReceiveButton = transform.FindChild( "GetGift" ).GetComponent<UIButton>();
		m_Header = GameObject.Find( "PlayerProfile" ).GetComponent<HeaderUserStatusSetter>();

		// Object間の受け渡しが無いのでコード中のみでの絵作成となる
		if( m_ItemIconLoader == null )
		{
			m_ItemIconLoader = gameObject.AddComponent<ItemIconLoader>();
		}

		// Clones are activated only after being parented under the controller, so their Awake
		// finds it here.
		m_MyList = transform.parent.GetComponent<HomeGiftListController>();

		EventDelegate.Set( m_ReceiveButton.onClick, () =>
		{
			pushReceive();
			CommonSEPlayer.findComponent().playTap();
		} );
	}

	public void setData( Present i_Present )
	{
		m_Present = i_Present;
		m_Title.text = i_Present.title;
		m_Explain.text = i_Present.explain;
		m_ItemIconLoader.loadIcon( m_ItemIcon, present.categoryId, present.itemId );

		setItemStr();
	}

	public void getPresentItem()
	{
		Debug.LogWarning( "TODO: remake or remove method" );

		m_Header.statusSet();
	}

	public void setItemStr()
	{
		m_ItemName = string.Empty;
		m_ItemUnit = string.Empty;
		// Category 1 uses the card name, 2 and 3 the item name and unit, and 4 the seed name; any
		// other category leaves both empty.
		switch( present.categoryId )
		{
		case 1:
			m_ItemName = cardData.findFromCardId( present.itemId ).cardName;
			break;
		case 2:
		case 3:
			// ドロップタイプをもとめる
			m_ItemName = itemData.findFromItemId( present.categoryId, present.itemId ).name;
			m_ItemUnit = itemData.findFromItemId( present.categoryId, present.itemId ).unit;
			break;
		case 4:
			m_ItemName = seedData.findFromSeedId( present.itemId ).seedName;
			break;
		}
	}

	public void updateLimitedDateLabel( System.DateTime i_NowAt )
	{
		m_LimitedDate.text = "あと";

		// The remaining time is the expiry minus the given now.
		System.TimeSpan resultTimeSpan = m_Present.limitedDate - i_NowAt;

		if( m_DialogMessageData == null )
		{
			m_DialogMessageData = calvonor.SingletonMono<FixedData>.instance.textData;
		}
		string text = string.Empty;
		// The first unit with a whole count above zero is used, checking days, then hours, then
		// minutes: 2 days 5 hours shows 2 days, 20 hours shows 20 hours, and 45 minutes shows 45
		// minutes.
		if( ( int )resultTimeSpan.TotalDays > 0 )
		{
			text = m_DialogMessageData.findFromDefineName( "MSG_TIME_DAYS" ).message;
			m_LimitedDate.text += Mathf.FloorToInt( ( float )resultTimeSpan.TotalDays ).ToString() + text;
		}
		else
		{
			if( ( int )resultTimeSpan.TotalHours > 0 )
			{
				text = m_DialogMessageData.findFromDefineName( "MSG_TIME_HOURS" ).message;
				m_LimitedDate.text += Mathf.FloorToInt( ( float )resultTimeSpan.TotalHours ).ToString() + text;
			}
			else
			{
				text = m_DialogMessageData.findFromDefineName( "MSG_TIME_MINUTES" ).message;
				m_LimitedDate.text += Mathf.FloorToInt( ( float )resultTimeSpan.TotalMinutes ).ToString() + text;
			}
		}
	}

	private void pushReceive()
	{
		int[] ids = new int[ 1 ];
		ids[ 0 ] = present.presentId;
		// onReceive runs only through the web API's success callback.
		m_MyList.requestReceivePresent( ids, onReceive );
	}

	private void onReceive()
	{
		showDialog();
		// The dialog is shown before the row is destroyed, because it takes this row as its data.
		Destroy( gameObject );
	}

	public void showDialog()
	{
		m_MyList.giftDialog.showDialogForHomeGift( this, "MSG_HOME_PRESENT_ITEM_RECEIVE" );
		// Add appends, so the header refresh is attached to the OK button once for every dialog
		// shown.
		EventDelegate.Add( m_MyList.giftDialog.giftOneDialog.okButton.onClick, m_MyList.updateHeader );
	}
}
