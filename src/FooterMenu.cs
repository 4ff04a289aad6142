/*
 * A bottom navigation bar with six scene buttons that loads the chosen scene behind a fade and
 * runs server requests during the load. moveToScene builds requestList from the scene being left
 * (a request for Chara or Farm) and from the target scene (a top-data request). It then hands
 * runConnect to ApplicationWrapper as the load callback, and runConnect reads that same list, so
 * the list is state shared between the two. Choosing the scene that is already loaded skips the
 * load and sends a top-screen message instead. OnLevelWasLoaded and the tutorial sprite methods
 * mark a tab by swapping button sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FooterMenu : MonoBehaviour {
	private UIButton m_BattleButton;
	private UIButton m_CharaButton;
	private UIButton m_FarmButton;
	private UIButton m_HomeButton;
	private UIButton m_ShopButton;
    private UIButton m_GachaButton;

    private HelpMessage m_FooterMessage;
	private List<System.Func<IEnumerator>> requestList;

    private FooterNotification m_Notification;

    public UIButton battleButton { get { return m_BattleButton; } }
    public UIButton charaButton { get { return m_CharaButton; } }
	public HelpMessage footerMessage { get { return m_FooterMessage; } }

	private void Awake()
	{
		m_BattleButton  = transform.Find("FooterMenu/Battle").GetComponent<UIButton>();
		m_CharaButton	= transform.Find("FooterMenu/Chara").GetComponent<UIButton>();
        m_GachaButton   = transform.Find("FooterMenu/Gacha").GetComponent<UIButton>();
		m_FarmButton	= transform.Find("FooterMenu/Farm").GetComponent<UIButton>();
		m_HomeButton	= transform.Find("FooterMenu/Home").GetComponent<UIButton>();
		m_ShopButton	= transform.Find("FooterMenu/Shop").GetComponent<UIButton>();
		// HelpMessage and FooterNotification are added as new components here rather than found in
		// the hierarchy.
		m_FooterMessage = transform.Find("FooterMenu/MessageSelectChara").gameObject.AddComponent<HelpMessage>();

		//ページ渡しで使われている() 
		transform.FindChild("SelectTogetherMenu").gameObject.SetActive(false);

        m_Notification = gameObject.AddComponent<FooterNotification>();
    }
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        // The notification icons are refreshed only when ServerData exists.
        if(ServerData.instance != null)
        {
            m_Notification.updateHomeIcon();
            m_Notification.updateFarmIcon();
            m_Notification.updateCharaIcon();
		}

		// The sound player is found once here and captured by all six handlers. Each handler
		// starts the scene move before it plays the tap sound.
		CommonSEPlayer sePlayer = CommonSEPlayer.findComponent ();

		EventDelegate.Set(m_BattleButton.onClick, ()=>
		{
			moveToScene(GlobalDefine.Scene.BATTLE);
			sePlayer.playTap();
		});

		EventDelegate.Set(m_CharaButton.onClick, ()=>
		{
			moveToScene(GlobalDefine.Scene.CHARA);
			sePlayer.playTap ();
		});

        EventDelegate.Set(m_GachaButton.onClick, () =>
        {
            moveToScene(GlobalDefine.Scene.GACHA);
            sePlayer.playTap();
        });

        EventDelegate.Set(m_FarmButton.onClick, ()=>
		{
			moveToScene(GlobalDefine.Scene.FARM);
			sePlayer.playTap ();
		});

		EventDelegate.Set(m_HomeButton.onClick, ()=>
		{
			moveToScene(GlobalDefine.Scene.HOME);
			sePlayer.playTap ();
		});
		EventDelegate.Set(m_ShopButton.onClick, ()=>
		{
			moveToScene(GlobalDefine.Scene.SHOP);
			sePlayer.playTap ();
		});
	}
    /// <summary>
    /// Sets the colliders of all six buttons to the same value.
    /// </summary>
    public void setColliderEnabled(bool value)
    {
        m_HomeButton.setColliderEnaibled(value);
        m_BattleButton.setColliderEnaibled(value);
        m_CharaButton.setColliderEnaibled(value);
        m_GachaButton.setColliderEnaibled(value);
        m_ShopButton.setColliderEnaibled(value);
        m_FarmButton.setColliderEnaibled(value);
    }
    /// <summary>
    /// Per-button variant. The argument order is home, battle, chara, gacha, shop, farm, which
    /// differs from the field order.
    /// </summary>
    public void setColliderEnabled(bool home ,bool battle, bool chara, bool gacha, bool shop, bool farm)
    {
        m_HomeButton.setColliderEnaibled(home);
        m_BattleButton.setColliderEnaibled(battle);
        m_CharaButton.setColliderEnaibled(chara);
        m_GachaButton.setColliderEnaibled(gacha);
        m_ShopButton.setColliderEnaibled(shop);
        m_FarmButton.setColliderEnaibled(farm);
    }

    private void OnLevelWasLoaded(int level)
	{
		// The loaded level index is cast to GlobalDefine.Scene, so the enum values must match the
		// build indices. The loaded scene's tab takes its pressed sprite as its normal sprite, so
		// it looks selected.
		switch((GlobalDefine.Scene)level)
		{
		case GlobalDefine.Scene.BATTLE:
			m_BattleButton.normalSprite = m_BattleButton.pressedSprite;
			break;
		case GlobalDefine.Scene.CHARA:
			m_CharaButton.normalSprite = m_CharaButton.pressedSprite;
			break;
		case GlobalDefine.Scene.FARM:
			m_FarmButton.normalSprite = m_FarmButton.pressedSprite;
			break;
		case GlobalDefine.Scene.HOME:
			m_HomeButton.normalSprite = m_HomeButton.pressedSprite;
            break;
		case GlobalDefine.Scene.SHOP:
			m_ShopButton.normalSprite = m_ShopButton.pressedSprite;
            break;
        case GlobalDefine.Scene.GACHA:
                m_GachaButton.normalSprite = m_GachaButton.pressedSprite;
            break;
		default:
			//TitleとかInitial。
			break;
		}
	}
	/// <summary>
	/// While disabled, the scene's button shows its pressed sprite. clearTutorialSprite later sets
	/// the disabled sprite to the hover sprite instead.
	/// </summary>
	public void setTutorialSprite(GlobalDefine.Scene scene)
	{
		switch(scene)
		{
		case GlobalDefine.Scene.BATTLE:
			m_BattleButton.disabledSprite = m_BattleButton.pressedSprite;
			break;
		case GlobalDefine.Scene.CHARA:
			m_CharaButton.disabledSprite = m_CharaButton.pressedSprite;
			break;
		case GlobalDefine.Scene.FARM:
			m_FarmButton.disabledSprite = m_FarmButton.pressedSprite;
			break;
		case GlobalDefine.Scene.HOME:
			m_HomeButton.disabledSprite = m_HomeButton.pressedSprite;
			break;
		case GlobalDefine.Scene.SHOP:
			m_ShopButton.disabledSprite = m_ShopButton.pressedSprite;
            break;
        case GlobalDefine.Scene.GACHA:
                m_GachaButton.disabledSprite = m_GachaButton.pressedSprite;
            break;
			
		default:
			//TitleとかInitial。
			break;
		}
	}
	public void clearTutorialSprite(GlobalDefine.Scene scene)
	{
		switch(scene)
		{
		case GlobalDefine.Scene.BATTLE:
			m_BattleButton.disabledSprite = m_BattleButton.hoverSprite;
			break;
		case GlobalDefine.Scene.CHARA:
			m_CharaButton.disabledSprite = m_CharaButton.hoverSprite;
			break;
		case GlobalDefine.Scene.FARM:
			m_FarmButton.disabledSprite = m_FarmButton.hoverSprite;
			break;
		case GlobalDefine.Scene.HOME:
			m_HomeButton.disabledSprite = m_HomeButton.hoverSprite;
			break;
		case GlobalDefine.Scene.SHOP:
			m_ShopButton.disabledSprite = m_ShopButton.hoverSprite;
            break;
        case GlobalDefine.Scene.GACHA:
                m_GachaButton.disabledSprite = m_GachaButton.hoverSprite;
            break;	
        default:
			//TitleとかInitial。
			break;
		}
	}

	public void moveToScene(GlobalDefine.Scene scene)
	{
		// Selecting the current scene again loads nothing and sends no requests; only the top
		// screen is shown.
		if (Application.loadedLevel == (int)scene)
		{
			moveToTopScreen(scene);
			return;
		}

		// A new list is made on each call, so runConnect sees only the requests for this move.
		requestList = new List<System.Func<IEnumerator>>();

		// ロード演出の選択は決め打ち
		int selectIndex = 29;

		// This first switch queues work for the scene being left. For Chara, the selected deck
		// number is copied to lastUseDeckID, which requestBackSceneChara later sends; for Farm, a
		// tutorial step may be reported.
		switch((GlobalDefine.Scene)Application.loadedLevel)
		{
		case GlobalDefine.Scene.CHARA:
			CharaController ctrl = GameObject.Find("Chara").GetComponent<CharaController>();
			if (ctrl != null)
			{
				ServerData.instance.userData.lastUseDeckID = ctrl.selectDeckNumber;
			}
			requestList.Add( requestBackSceneChara );
			break;

		case GlobalDefine.Scene.FARM:
			requestList.Add( requestBackSceneFarm );
			break;

		default:
			break;
		}

		// This second switch queues the target's top request. Gacha and other scenes add none, so
		// a move from Home to Gacha leaves the list empty and runConnect does nothing.
		switch(scene)
		{
		case GlobalDefine.Scene.HOME:
			requestList.Add( requestHomeTop );
			break;

		case GlobalDefine.Scene.BATTLE:
			requestList.Add( requestQuestTopAPI );
			break;

		case GlobalDefine.Scene.SHOP:
			requestList.Add( requestShopTopAPI );
			break;

		case GlobalDefine.Scene.CHARA:	
			requestList.Add( requestCardTopAPI );
			break;

		case GlobalDefine.Scene.FARM:
			requestList.Add( requestFarmTopAPI );
			break;

		default:
			break;
		}

		// The load effect index is fixed at 29 for every move. runConnect reads requestList only
		// when it runs.
		ApplicationWrapper.instance.loadLevelWithFadeOut(scene, selectIndex, runConnect);
	}

	private void moveToTopScreen(GlobalDefine.Scene scene)
	{
		switch(scene)
		{
		case GlobalDefine.Scene.HOME:
			GameObject.Find("MainScreen/Home").SendMessage("showHomeTop");
			break;

		case GlobalDefine.Scene.BATTLE:
			GameObject.Find("MainScreen/BattleMap").SendMessage("showBattleMapTop");
			break;

		case GlobalDefine.Scene.SHOP:
			GameObject.Find("MainScreen/Shop").SendMessage("showShopTop");
			break;

		case GlobalDefine.Scene.CHARA:	
			GameObject.Find("MainScreen/Chara").SendMessage("showCharaTop");
			break;

		case GlobalDefine.Scene.FARM:
			GameObject.Find("MainScreen/Farm").SendMessage("showFarmTop");
			break;

		case GlobalDefine.Scene.GACHA:
			GameObject.Find("MainScreen").SendMessage("showGachaTop");
			break;

		default:
			break;
		}

		// Pending screen events are cleared after the top-screen message, for every scene,
		// including ones with no case.
		ScreenManager.instance.clearAllEvent();
	}

	private IEnumerator runConnect()
	{
		foreach(var request in requestList)
		{
			// Requests run one after another, each waited on as a nested coroutine, and once
			// WebAPI.pushDialogDispose is set the rest are skipped. For example, leaving Chara for
			// Farm runs requestBackSceneChara, then runs requestFarmTopAPI only if the flag is
			// still clear.
			yield return StartCoroutine( request() );

			if (WebAPI.instance.pushDialogDispose)
			{
				break;
			}
		}
	}

	/// <summary>
	/// シーン切り替えリクエスト
	/// </summary>
	private IEnumerator requestBackSceneChara()
	{
		// Bit 5 (mask 32) of tutorialProgress marks this tutorial step. While the bit is clear,
		// deck tutorial progress is reported first.
		if(( ServerData.instance.userData.tutorialProgress & (0x00000001 << 5) ) == 0)
		{
			var tutorialReq = new TutorialProgressDeckAPI.Request();
			yield return StartCoroutine( WebAPI.instance.requestTutorialProgressDeck( tutorialReq, null ) );
		}
		// If the request before this set pushDialogDispose, the deck edit is not sent.
		if(WebAPI.instance.pushDialogDispose)
		{
			yield break;
		}

		ServerData localData = ServerData.instance;

		DeckEditAPI.Request req = new DeckEditAPI.Request();

		// The deck edit sends all local deck data together with the last used deck id saved in
		// moveToScene.
		req.decks = localData.userDeckData.getDbDeckData();

		req.last_used_deck_id = localData.userData.lastUseDeckID;

		yield return StartCoroutine( WebAPI.instance.requestDeckEdit(req, (System.Action<DeckEditAPI.Response>)null, false) );
	}

	private IEnumerator requestHomeTop()
	{
		yield return StartCoroutine( WebAPI.instance.requestHomeTop(null) );
	}
	private IEnumerator requestBackSceneFarm()
	{
		// Same pattern using bit 4 (mask 16) for the farm tutorial step.
		if (( ServerData.instance.userData.tutorialProgress & (0x00000001 << 4) ) == 0)
		{
			var req = new TutorialProgressFarmCAPI.Request();
			yield return StartCoroutine( WebAPI.instance.requestTutorialProgressFarmC(req, null) );
		}
	}

	private IEnumerator requestQuestTopAPI()
	{
		yield return StartCoroutine( WebAPI.instance.requestQuestTop(null) );
	}

	private IEnumerator requestShopTopAPI()
	{
		yield return StartCoroutine( WebAPI.instance.requestShopTop(null) );
	}

	private IEnumerator requestFarmTopAPI()
	{
		yield return StartCoroutine( WebAPI.instance.requestFarmTop(null) );
	}

	private IEnumerator requestCardTopAPI()
	{
		yield return StartCoroutine( WebAPI.instance.requestCardTop(null) );
	}
    /// <summary>
    /// These forward to the FooterNotification added in Awake, so other code can refresh the icons.
    /// </summary>
    public void updateHomeIcon()
    {
        m_Notification.updateHomeIcon();
    }
    public void updateFarmIcon()
    {
        m_Notification.updateFarmIcon();
    }
    public void updateCharaIcon()
    {
        m_Notification.updateCharaIcon();
    }
}
