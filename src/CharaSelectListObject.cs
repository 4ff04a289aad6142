/*
 * Represents one card slot in the character list, wrapping the ThumbImageLoader on its child named
 * "CharaThumbImage". setup wires a tap to the confirm dialog and a hold to the detail view, both
 * on the screen reached through the "Common" object. setData binds a card, looks up its card-book
 * entry and picks one of three thumbnail styles. When the thumbnail shows its alert, a tap or hold
 * also starts a card-book reward request. That coroutine plays the reward effect and, unless the
 * web layer is disposing the dialog, refreshes this slot, the footer icon and the header coin
 * display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharaSelectListObject : MonoBehaviour
{
	// ========== 変数 ==========
	CommonCharaSelectScreen        	m_CharaSelectScreen;	
	ThumbImageLoader				m_CharaIconImage;		// キャラクターのアイコン画像を持つオブジェクト
	CardData							m_CardData;
	CardBookData					m_CardBookData;


	bool 							m_UseDeckThumb    = false;
	bool 							m_IsCollection = false;

	public System.Action			pushCharaIcon;



	// ========== 各ゲッター&セッター ==========
	public CommonCharaSelectScreen charaSelectScreen{ get{ return m_CharaSelectScreen;} }

	public CardData cardData{ get{ return m_CardData;} }

	public ThumbImageLoader thumb{ get{ return m_CharaIconImage;} }

	public UISprite sprite{ get{ return thumb.icon;} }

	// ========== 各種イベント ==========
	void Awake()
	{
		m_CharaIconImage = transform.FindChild( "CharaThumbImage" ).GetComponent<ThumbImageLoader>();
		// Without a loader on the child, one is added and given the default thumbnail and a
		// draggable button; setup later reads the same component again.
		if( m_CharaIconImage == null )
		{
			m_CharaIconImage = transform.FindChild( "CharaThumbImage" ).gameObject.AddComponent<ThumbImageLoader>();
			m_CharaIconImage.loadThumbImage();
			m_CharaIconImage.setDragableButton();
		}
	}



	// ========== 各種メソッド ==========
	///========================================
	///  初期化用
	///----------------------------------------
	// 初期化
    public void setup()
    {
		m_CharaIconImage = transform.FindChild( "CharaThumbImage" ).GetComponent<ThumbImageLoader>();
		// This is looked up by name on each call, so an object named "Common" with a
		// CommonGUIController must exist whenever setup runs.
		m_CharaSelectScreen = GameObject.Find( "Common" ).GetComponent<CommonGUIController>().charaSelectScreen;

		m_CharaIconImage.loadThumbImage();
		m_CharaIconImage.setIconButtonEvent( showCharaConfirmDialog );
		m_CharaIconImage.setHoldButtonEvent( showDetail );
    }

	public void setImageActive( bool i_Flag )
	{
		m_CharaIconImage.gameObject.SetActive( i_Flag );
	}

	///========================================
	/// カードの初期設定用
	///----------------------------------------
	// キャラクターの設定
	public void setData( CardData i_CardData, bool i_UseDeckThumb, bool i_IsCollection )
	{
		m_UseDeckThumb   = i_UseDeckThumb;
		m_IsCollection   = i_IsCollection;
		m_CardData       = i_CardData;
		// The card-book entry may be null; only the collection style checks for that.
		m_CardBookData   = calvonor.SingletonMono<ServerData>.instance.userCardBookData.find( m_CardData.cardId );

		m_CharaIconImage.loadThumbImage( i_CardData );
		
		// Collection style takes precedence over deck style, and the common style is the fallback.
		if( m_IsCollection ) 
		{
			showCollectionThumb();
		}
		else if( m_UseDeckThumb )
		{
			showDeckThumb();
		}
		else
		{
			showCommonThumb();
		}
	}

	public void updateCardbookData( int cardId )
	{
		// Re-reads the entry for the card already held, then redraws with the same style choice as
		// setData.
		m_CardBookData = calvonor.SingletonMono<ServerData>.instance.userCardBookData.find( m_CardData.cardId );

		if( m_IsCollection ) 
		{
			showCollectionThumb();
		}
		else if( m_UseDeckThumb )
		{
			showDeckThumb();
		}
		else
		{
			showCommonThumb();
		}
	}


	public void showCommonThumb()
	{
		m_CharaIconImage.showCommonCharaThumbForList( true );
	}

	public void showDeckThumb()
	{
		m_CharaIconImage.showDeckCharaThumbForList( true );
	}

	public void showCollectionThumb()
	{
		if( m_CardBookData == null )
		{
			m_CharaIconImage.showUnknown();
			return;
		}

		m_CharaIconImage.showCollectionThumb();

		// rewardState 2 turns on the medal icon. Otherwise the level is computed from the entry's
		// maxExp, and state 0 with a level at or above initialLimitLevel turns on the alert icon.
		// Neither icon is turned off here.
		if( m_CardBookData.rewardState == 2 )
		{
			m_CharaIconImage.activateMedalIcon(true);
		}
		else 
		{
			FixedCardData.Param cardParam 
				= calvonor.SingletonMono<FixedData>.instance.cardData.findFromCardId( m_CardBookData.cardId );
			// 報酬未受け取りの場合
			int level = calvonor.SingletonMono<FixedData>.instance.levelCurveData.getCurrentLevel( 
								cardParam.levelCurveId, 
								m_CardBookData.maxExp, 
								cardParam.levelCap);

	    	if( m_CardBookData.rewardState == 0 && level >= cardParam.initialLimitLevel  )
			{
				m_CharaIconImage.activateAlertIcon(true);
			}
		}
	}


	public void showSelectIcon( bool flag )
	{
		m_CharaIconImage.activateSelectIcon( flag );
	}

	public void activateButton( bool active )
	{
		m_CharaIconImage.activateButton(active);
	}

	public void activateLockIcon( bool active )
	{
		m_CharaIconImage.activateLockIcon(active);
	}

	// 初期化
	public void resetData()
	{
		// メンバー初期化
		m_CardData = null;
		m_CharaIconImage.loadThumbImage();
	}

    public void showDetail()
	{
		// The reward request runs alongside; the dialog opens without waiting for it.
		if( m_CharaIconImage.thumbObj.isAlert )
		{
			StartCoroutine( requestCardbookReward( m_CardBookData.cardId ) );
		}
		m_CharaSelectScreen.charaConfirmDialog.setupDialog( this, m_UseDeckThumb );
		m_CharaSelectScreen.showDetail( m_CardData );
    }

	public void showCharaConfirmDialog()
	{
		if( m_CharaIconImage.thumbObj.isAlert )
		{
			StartCoroutine( requestCardbookReward( m_CardBookData.cardId ) );
		}
		charaSelectScreen.charaConfirmDialog.setupDialog( this, m_UseDeckThumb );
		charaSelectScreen.showCharaConfirmDialog();
	}


	public IEnumerator requestCardbookReward( int cardId )
	{
		CardBookRewardAPI.Request req = new CardBookRewardAPI.Request();
		// The card-book entry's cardId is sent as the only id.
		req.card_entity_ids = new int[]{ cardId };

		yield return StartCoroutine( calvonor.SingletonMono<WebAPI>.instance.requestCardBookReward( req,
																 (res) => {
																	onSuccess( res );
																}
													)
								);

		//pushDialogDispose==trueのときはrequestCardbookReward()でダイアログが閉じられるときなので何もしない
		//pushDialogDispose==falseのときはLoading表示が消されたとき -> ダイアログが表示されていないとき
		if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose )
		{
			yield break;
		}

		// Redraws this slot from the refreshed card-book entry, then the footer icon, then the
		// header's coin display, which is reached by its full object path.
		updateCardbookData( cardId );

		charaSelectScreen.updateFooterCharaIcon();

		GameObject.Find( "CommonHeaderMenuSD.psd/HeaderMenu/PlayerProfile" ).SendMessage( "updateCoin" );
	}

	private void onSuccess( CardBookRewardAPI.Response res )
	{
		StartCoroutine( charaSelectScreen.playRewardPicBookEffect( res.rewards ) );
	}

}
