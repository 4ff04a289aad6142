/*
 * Keeps the scrollable present-box list in step with the server's present list. Awake takes the
 * inactive row template and sets up a vertical grid, the scroll bar and the shared dialogs.
 * createList names each row after its zero-padded present id, updates the rows it finds and clones
 * the template for new ones, then sorts the rows by expiry. Every receive goes through
 * requestReceivePresent, which calls the web API, runs the caller's callback on success, then
 * rebuilds the list and the footer icon. allReceive batches rows into one request and one
 * confirmation message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeGiftListController : VerticalListController
{
	/// <summary>
	/// One line of the all-receive message: an item name, its unit and the summed count across
	/// rows.
	/// </summary>
	public class ItemSet
	{
		public string name;
		public string unit;
		public int num;

		public ItemSet(
			string i_Name,
			string i_Unit,
			int i_Num
			)
		{
			name = i_Name;
			unit = i_Unit;
			num = i_Num;
		}
	}

	/// <summary>
	/// The gap added to the row height, both for grid spacing and for the fit test in isScrollFits.
	/// </summary>
	private readonly int OFFSET_Y = 5;

	private ScrollBarController m_ScrollBar;
	private HomeGiftListScreen m_MyScreen;

	private CommonConfirmDialog m_CommonConfirmDialog;
	private CommonGiftDialog m_GiftDialog;

	/// <summary>
	/// This is stored per request so onSuccessReceive can invoke it; starting another request
	/// before the first returns replaces it.
	/// </summary>
	private System.Action successCallback;

	public HomeGiftListScreen myScreen
	{
		get { return m_MyScreen; }
	}
	public ConfirmDialog confirmDialog
	{
		get { return m_CommonConfirmDialog.confirmDialog; }
	}
	public CommonGiftDialog giftDialog
	{
		get { return m_GiftDialog; }
	}

	//リストオブジェクトの縦幅
	private int listObjHeight
	{
		// This is read from the template's background sprite on every access.
		get { return m_ListObj.transform.FindChild( "ListItemBg" ).GetComponent<UISprite>().height; }
	}

	protected override void Awake()
	{
		m_ListObj = transform.FindChild( "Items/Item/GiftListItem" ).gameObject;

		// Unity4.5アップデートにより処理順序が変更により、
		// ここでセットアップしないとウィンドウサイズ０でセットアップされてしまう
		gameObject.AddComponent<AddUIGrid>().setUpVertical( listObjHeight + OFFSET_Y );

		base.Awake();

		m_MyScreen = GameObject.Find( "HomeGiftListSD.psd" ).GetComponent<HomeGiftListScreen>();

		m_ListObj.AddComponent<HomeGiftListObj>();
		// The template stays inactive; inactive children are skipped by allReceive and
		// isScrollFits and are sorted last.
		m_ListObj.SetActive( false );

		transform.FindChild( "Items" ).gameObject.SetActive( false );
		transform.FindChild( "ScrollBars" ).gameObject.SetActive( false );

		m_ScrollBar = gameObject.AddComponent<ScrollBarController>();
		m_ScrollBar.atach();
		m_ScrollBar.setDepth( gameObject.GetComponent<UIPanel>().depth );

		m_CommonConfirmDialog = GameObject.Find( "CommonConfirmDialogSD.psd" ).GetComponent<CommonConfirmDialog>();
		m_GiftDialog = GameObject.Find( "CommonGiftDialogSD.psd" ).GetComponent<CommonGiftDialog>();
	}

	public override void createList()
	{
		PresentBox presentBox = calvonor.SingletonMono<ServerData>.instance.presentBox;
		System.DateTime dateTime = calvonor.SingletonMono<TimeManager>.instance.now;

		bool isChanged = false;
		//プレゼントアイテムをリストに登録する
		foreach( Present present in presentBox.presentList )
		{
			// Rows are looked up by name, so present id 42 maps to "0042"; rows whose present has
			// left the list are not removed here.
			Transform itemObj = transform.FindChild( present.presentId.ToString( "0000" ) );
			//更新する
			if( itemObj )
			{
				// This is set whenever at least one row already exists, which marks the call as a
				// refresh rather than the first build.
				isChanged = true;
				itemObj.GetComponent<HomeGiftListObj>().updateLimitedDateLabel( dateTime );
			}
			else
			{//新規登録
				GameObject item = Object.Instantiate( m_ListObj ) as GameObject;
				item.name = present.presentId.ToString( "0000" );
				item.transform.parent = transform;
				item.transform.localScale = Vector3.one;
				item.SetActive( true );
				item.GetComponent<HomeGiftListObj>().setData( present );
				item.GetComponent<HomeGiftListObj>().updateLimitedDateLabel( dateTime );
			}
		}

		m_Repositioner.setCustomSort( sortAtDesc );

		// On a refresh the view is re-anchored and the scroll value is kept unless every row fits,
		// in which case the view resets to the start; on the first build only the repositioner
		// runs.
		if( isChanged )
		{
			repositionView();
			if( isScrollFits )
			{
				resetPosition();
			}
			else
			{
				resetPosition( m_ScrollBar.myScrollBar.value );
			}
		}
		else
		{
			m_Repositioner.run();
		}

		m_MyScreen.showAllReceiveDialog( presentBox.presentList.Count > 0 );
		m_ScrollBar.setAnchor();
	}

	public void allReceive()
	{
		List<ItemSet> itemSets = new List<ItemSet>();
		List<int> presentIDs = new List<int>();
		List<GameObject> destroyObjList = new List<GameObject>();
		for( int i = 0; i < transform.childCount; i++ )
		{
			// The scan stops once PRESENT_RECEIVE_NUM ids have been collected, so one call
			// receives at most that many.
			if( presentIDs.Count == GlobalDefine.PRESENT_RECEIVE_NUM )
			{
				break;
			}
			Transform listObj = transform.GetChild( i );
			if( !listObj.gameObject.activeSelf )
			{
				continue;
			}

			HomeGiftListObj itemObj = listObj.gameObject.GetComponent<HomeGiftListObj>();
			presentIDs.Add( itemObj.present.presentId );

			bool isSame = false;
			// Rows with the same name are merged: rows of 100 and 50 "Coin" become one entry of
			// 150 that keeps the first row's unit.
			foreach( ItemSet itemSet in itemSets )
			{
				if( itemSet.name == itemObj.itemName )
				{
					itemSet.num += itemObj.itemNum;
					isSame = true;
					break;
				}
			}
			if( !isSame )
			{
				itemSets.Add( new ItemSet( itemObj.itemName, itemObj.itemUnit, itemObj.itemNum ) );
			}

			destroyObjList.Add( itemObj.gameObject );
		}

		string text = string.Empty;
		foreach( ItemSet itemSet in itemSets )
		{
			// Each entry adds a new line such as "\nCoin 150" plus its unit after the defined
			// message text.
			text += "\n";
			text += itemSet.name;
			text += " ";
			text += itemSet.num.ToString();
			text += itemSet.unit;
		}

		// Set replaces any earlier OK handlers, so the header refresh and the sound are the
		// button's only actions.
		EventDelegate.Set( confirmDialog.buttonOk.onClick, () =>
		{
			updateHeader();
			confirmDialog.HideDialog();
			CommonSEPlayer.findComponent().playRecieveGift();
		} );

		confirmDialog.SetTextFromDefine( "MSG_HOME_PRESENT_ITEM_RECEIVE" );
		confirmDialog.labelText.text += text;

		requestReceivePresent( presentIDs.ToArray(), () =>
		{
			// The rows are destroyed only inside the success callback, right before the
			// confirmation opens.
			foreach( GameObject destoryObj in destroyObjList )
			{
				Destroy( destoryObj );
			}

			confirmDialog.ShowDialogOk();
		} );
	}

	private IEnumerator requestReceivePresentImpl( int[] i_PresentIds, System.Action successCallback = null )
	{
		HomeReceivePresentAPI.Request req = new HomeReceivePresentAPI.Request();

		req.present_ids = i_PresentIds;
		this.successCallback = successCallback;

		yield return StartCoroutine(
			calvonor.SingletonMono<WebAPI>.instance.requestHomeReceivePresent(
				req,
				onSuccessReceive
			)
		);

		// When the web API sets pushDialogDispose, the list and the footer icon are left as they
		// are.
		if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose )
		{
			yield break;
		}

		createList();
		m_MyScreen.footer.updateHomeIcon();
	}

	public void requestReceivePresent( int[] i_PresentIds, System.Action successCallback = null )
	{
		StartCoroutine( requestReceivePresentImpl( i_PresentIds, successCallback ) );
	}

	private void onSuccessReceive( HomeReceivePresentAPI.Response response )
	{
		if( successCallback != null )
		{
			successCallback();
		}
	}

	public void updateHeader()
	{
		HeaderUserStatusSetter obj = GameObject.Find( "PlayerProfile" ).GetComponent<HeaderUserStatusSetter>();
		obj.statusSet();
	}

	private bool isScrollFits
	{
		get
		{
			int activeGiftNum = 0;
			for( int i = 0; i < transform.childCount; i++ )
			{
				if( !transform.GetChild( i ).gameObject.activeSelf )
				{
					continue;
				}
				activeGiftNum++;
			}

			// An empty list counts as fitting.
			if( activeGiftNum <= 0 )
			{
				return true;
			}

			int viewHeight = ( int )m_ScrollView.panel.GetViewSize().y;

			// With a height of 100 and 4 rows, 105 times 4 is 420, which is less than a 500 view,
			// so the rows fit.
			return ( listObjHeight + OFFSET_Y ) * activeGiftNum < viewHeight;
		}
	}

	//リストレイアウトをせっていする
	public void repositionView()
	{
		gameObject.AddComponent<ScrollViewAnchorSetter>();

		UIPanel panel = gameObject.GetComponent<UIPanel>();
		// Pins the panel's top anchor 90 units below its target.
		panel.topAnchor.absolute = -90;
	}

	//深度をセットする
	public void fitDepth( int i_Depth )
	{
		gameObject.GetComponent<UIPanel>().depth = i_Depth;
		m_ScrollBar.setDepth( i_Depth );
	}

	private int sortAtDesc( Transform a, Transform b )
	{
		int after = 1;

		HomeGiftListObj aTarget = a.GetComponent<HomeGiftListObj>();
		HomeGiftListObj bTarget = b.GetComponent<HomeGiftListObj>();

		// Inactive rows and rows without a HomeGiftListObj sort after the others.
		if( !a.gameObject.activeSelf )
		{
			return after;
		}
		if( !b.gameObject.activeSelf )
		{
			// a < b
			return after * -1;
		}

		if( aTarget == null )
		{
			return after;
		}
		if( bTarget == null )
		{
			// a < b
			return after * -1;
		}

		// The comparison is negated, so the later limitedDate comes first.
		return -1 * aTarget.present.limitedDate.CompareTo( bTarget.present.limitedDate );
	}
}
