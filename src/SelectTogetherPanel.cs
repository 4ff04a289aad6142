/*
 * Keeps a fixed number of card slots and shows the chosen cards as thumbnails in a six-slot or
 * five-slot layout. initialize finds the OK and Deselect buttons, builds thumbnail loaders for
 * both layouts and hides the panel; myScreen must be set before setUp. setUp sizes the slots from
 * a capacity or copies an existing list, then refreshes the thumbnails, the buttons and the
 * visible layout. setCard adds or removes a card by uniqueId. After each change, OK and Deselect
 * are enabled only while some slot holds a card. OK forwards to pushOkButtonCallback; Deselect
 * empties the slots and asks the screen to refresh its list. selectIcon and totalCost read the
 * current slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectTogetherPanel : MonoBehaviour
{
	public CardData[] cardListArray
	{
		get{ return m_CardList; }
	}
	/// <summary>
	/// The six-slot loader array has this many entries and the five-slot array one fewer.
	/// </summary>
	private readonly int CARDSET_MAX_VALUE = GlobalDefine.DECK_CARD_MAX;
	private readonly Vector3 ICON_SCALE = new Vector3( 0.545f , 0.545f , 1f );
	private CardData[] m_CardList;
	private int panelOffset;
	private GameObject m_FiveCardRoot;
	private GameObject m_SixCardRoot;
	
	private ThumbImageLoader[] m_SixCardImage;
	private ThumbImageLoader[] m_FiveCardImage;
	private ThumbImageLoader[] cardImage
	{
		get
		{
			// A capacity of 6 or more selects the six-slot loaders; for example, setUp(5) uses the
			// five-slot loaders.
			return ( m_SelectCap>=6 ) ? m_SixCardImage : m_FiveCardImage;
		}
	}
	
	private CommonCharaSelectScreen m_MyScreen;
	public CommonCharaSelectScreen myScreen
	{
		get
		{
			return m_MyScreen;
		}
		set
		{
			m_MyScreen = value; 
		}
	}
	
	/// <summary>
	/// 【UI更新通知用コールバック】有効なOKボタン が押された時に押されたことを通知するコールバック
	/// 手動登録の関数
	/// </summary>
	public Action pushOkButtonCallback;
	private int m_SelectCap;
	
	public void initialize()
	{
		
		m_OkButton = this.transform.FindChild("Ok").GetComponent<UIButton>();
		m_DeselectButton = this.transform.FindChild("Deselect").GetComponent<UIButton>();
		
		var sprite = m_OkButton.transform.FindChild("Background").GetComponent<UISprite>();
		// The OK button background height is later passed to the character list as its bottom
		// anchor size in setUp.
		panelOffset = sprite.height; 
		
		// 効果音プレイヤーを見つけておく.
		CommonSEPlayer se = CommonSEPlayer.findComponent();
		
		EventDelegate.Set(m_OkButton.onClick, new EventDelegate.Callback(()=>
		    {
				pushOkButton();
				se.playTap();
		} ) );
		
		EventDelegate.Set(m_DeselectButton.onClick, new EventDelegate.Callback(()=>
		    {
				pushDeselect();
				se.playTap();
		} ) );
		
		initThumbImage();
		
		// The panel starts hidden until show is called.
		this.gameObject.SetActive( false );
	}

	
	/// <summary>
	/// カセットカード追加
	/// もしも、大きさが0であれば入らない
	/// また同じカードを入れた場合、削除される
	/// </summary>
	/// <param name="i_CardData">I_ card data.</param>
	public void setCard( CardData i_CardData )
	{
		// A card already in a slot, matched by uniqueId, is removed, leaving a gap. Otherwise it
		// goes into the first empty slot. Example: [A,null,C] with A gives [null,null,C], then D
		// gives [D,null,C]. When every slot is full the card is silently ignored.
		for ( int i=0 ; i<m_CardList.Length; i++ )
		{
			if ( m_CardList[i] == null ) continue;
			if( m_CardList[i].uniqueId == i_CardData.uniqueId)
			{
				m_CardList[i]=null;
				updateCardImage();
				activeOkButton();
				return;
			}
		}
		
		for( int i=0; i<m_CardList.Length; i++ )
		{
			if ( m_CardList[i] != null ) continue;
			m_CardList[i] = i_CardData;
			updateCardImage();
			activeOkButton();
			
			
			return;
		}
	}

	
	/// <summary>
	///CardListがあるかどうか。
	/// </summary>
	/// <returns><c>true</c>, if is exist was checked, <c>false</c> otherwise.</returns>
	/// <param name="i_CardData">I_ card data.</param>
	public bool checkIsExist( CardData i_CardData )
	{
		// Both a missing slot array and a null card count as not present.
		if ( m_CardList == null )
		{
			//無いからfalse;
			return false;
		}
		
		if ( i_CardData == null )
		{
			return false;
		}
		
		for ( int i=0; i<m_CardList.Length; i++ )
		{
			if ( m_CardList[i] == null ) continue;
			if ( i_CardData.uniqueId == m_CardList[i].uniqueId )
			{
				return true;
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// カセットカードのセット肩
	/// </summary>
	/// <param name="i_SelectCap">I_ select cap.</param>
	public void setUp( int i_SelectCap )
	{
		// The new array starts with every slot empty.
		m_CardList = new CardData[i_SelectCap];
		m_SelectCap = i_SelectCap;
		updateCardImage();
		activeOkButton();
		activeNumPanel();
		m_MyScreen.charaList.setPanelAnchorBottomSize( panelOffset );
	}
	
	
	/// <summary>
	/// カセットカードのセット肩
	/// </summary>
	/// <param name="i_CardList">I_ card list.</param>
	public void setUp( CardData[] i_CardList )
	{
		// The slot references go into a new array, so later slot changes do not alter the caller's
		// array; capacity equals its length.
		m_CardList = new CardData[i_CardList.Length];
		for ( int i=0; i < i_CardList.Length; i++ )
		{
			m_CardList[i] = i_CardList[i];
		}
		
		m_SelectCap = i_CardList.Length;
		
		updateCardImage();
		activeOkButton();
		activeNumPanel();
		m_MyScreen.charaList.setPanelAnchorBottomSize( panelOffset );
	}
	
	public void clearSetCardData()
	{
		// Keeps the current capacity but empties every slot.
		m_CardList = new CardData[m_SelectCap];
		
		updateCardImage();
		activeOkButton();
		myScreen.refreshList();
	}
	
	public void show()
	{
		gameObject.SetActive( true );
	}
	
	public void hide()
	{
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// OKボタンを呼んだ時。
	/// </summary>
	private void pushOkButton()
	{
		
		// Without a registered callback, pressing OK only logs a warning.
		if( pushOkButtonCallback == null )
		{
			Debug.LogWarning( "Callback Function Not Set");
			return;
		}
		
		
		pushOkButtonCallback();
	}
	
	/// <summary>
	/// ディセクトボタンを押す
	/// </summary>
	private void pushDeselect()
	{
		clearSetCardData();
	}
	
	/// <summary>
	///カードをイメージにセットするが、ない時は、空に、あるときは通常。
	/// </summary>
	public void updateCardImage()
	{
		if ( cardImage == null )
		{
			Debug.LogWarning( "CardPanelArray is Null" );
			return;
		}
		
		for ( int i=0; i<cardImage.Length; i++ )
		{
			if ( cardImage[i] == null )
			{
				cardImage[i].showEmptyIcon(false);
			}
			else
			{
				// カードリストがある場合には、カードIDを使って、カードアイコンを表示する。
				if( m_CardList[i] == null){
					cardImage[i].showEmptyIcon(false);
				}else{
					cardImage[i].showCharaIcon( m_CardList[i].cardId );
				}
			}
		}
	}
	private void initThumbImage()
	{
		
		// Both layouts are built up front. Icon paths count from 1: for i = 0 the path is
		// "PreviewCharaItem01/CharaIcon". Each icon gets a loader, which is loaded at once, and
		// its "Thumb" child is scaled to ICON_SCALE.
		m_SixCardImage = new ThumbImageLoader[ CARDSET_MAX_VALUE ];
		
		m_SixCardRoot = this.transform.FindChild( "PreviewChara" ).gameObject;
		
		for ( int i=0;i<m_SixCardImage.Length;i++ )
		{
			var number = (i+1).ToString();
			
			var icon = m_SixCardRoot.transform.FindChild("PreviewCharaItem0" + number + "/CharaIcon" ).gameObject;
			m_SixCardImage[i] = icon.AddComponent< ThumbImageLoader >();
			m_SixCardImage[i].loadThumbImage();
			
			var thumb = m_SixCardImage[i].transform.Find( "Thumb" );
			thumb.transform.localScale = ICON_SCALE;
		}
		
		m_FiveCardImage = new ThumbImageLoader[ CARDSET_MAX_VALUE-1 ];
		
		m_FiveCardRoot= this.transform.FindChild( "PreviewChara5ver" ).gameObject;
		
		
		for ( int i=0;i<m_FiveCardImage.Length;i++ )
		{
			var number = (i+1).ToString();
			
			var icon = m_FiveCardRoot.transform.FindChild("PreviewCharaItem0" + number + "/CharaIcon" ).gameObject;
			m_FiveCardImage[i] = icon.AddComponent< ThumbImageLoader >();
			m_FiveCardImage[i].loadThumbImage();
			
			var thumb = m_FiveCardImage[i].transform.Find( "Thumb" );
			thumb.transform.localScale = ICON_SCALE;
		}
		
		
		
		
	}
	
	/// <summary>
	/// スロットがフルになっているか
	/// </summary>
	/// <returns><c>true</c>, if cap was checked, <c>false</c> otherwise.</returns>
	public bool checkCap()
	{
		
		// Returns true only when no slot is empty, which includes a zero-length slot array.
		for ( int i=0;i<m_CardList.Length;i++)
		{
			if ( m_CardList[i] == null )
			{
				return false;
			}
		}
		return true;
		
	}
	
	/// <summary>
	/// データがカラでないかのチェック
	/// </summary>
	/// <returns><c>true</c>, if not card set was checked, <c>false</c> otherwise.</returns>
	private bool checkNotCardSet()
	{
		
		// Returns true if any slot holds a card; an empty or all-null array gives false.
		for ( int i=0; i<m_CardList.Length; i++ )
		{
			if ( m_CardList[i] != null )
			{
				return true;
			}
		}
		return false;
	}
	
	private UIButton m_OkButton;
	private UIButton m_DeselectButton;
	
	
	/// <summary>
	/// OKボタンの判定
	/// </summary>
	private void activeOkButton()
	{
		// Both buttons accept touches only while at least one card is set.
		m_DeselectButton.setColliderEnaibled(checkNotCardSet());
		m_OkButton.setColliderEnaibled( checkNotCardSet() );
	}
	
	/// <summary>
	/// 今選んでいるアイコンをリストで取る。
	/// </summary>
	/// <returns>The icon.</returns>
	public List<string> selectIcon()
	{
		// Returns uniqueIds in slot order, skipping empty slots.
		List<string>uuidList = new List<string>();
		
		foreach( CardData data in this.cardListArray )
		{
			if( data == null ) continue;
			uuidList.Add( data.uniqueId );
		}
		
		return uuidList;
	}
	
	public int totalCost
	{
		get{
			// Sums param.cost over filled slots; for example, costs 3 and 5 with a gap between
			// them give 8.
			int totalCost = 0;
			for( int i=0;i<this.cardListArray.Length;i++){
				if(this.cardListArray[i] == null){
					continue;
				}
				totalCost += this.cardListArray[i].param.cost;
			}
			return totalCost;
		}
	}

	private void activeNumPanel()
	{
		// Only a capacity of exactly CARDSET_MAX_VALUE shows the six-slot root; any other capacity
		// shows the five-slot root.
		if ( m_SelectCap == CARDSET_MAX_VALUE )
		{
			m_SixCardRoot.SetActive(true);
			m_FiveCardRoot.SetActive(false);
		}
		else
		{
			m_SixCardRoot.SetActive(false);
			m_FiveCardRoot.SetActive(true);
		}
	}
	
}
