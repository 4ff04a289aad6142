/*
 * Sets up the shop scene and switches among its four screens. Awake finds each screen object by
 * name, adds its controller, and adds the purchase dialog controller. The Start coroutine waits
 * for the downloadable atlases, sets up audio and initializes three screens. It then waits out the
 * fade time, shows the shop top, passes this object to ScreenManager.startEvents and waits while
 * m_PlayingEvents is true. Finally it fades in, starts the BGM, and hides the loading icon and
 * tips. The coin shop transition holds m_PlayingEvents true while it runs, so it delays the
 * fade-in until it ends.
 */
using UnityEngine;
using System.Collections;

//=========================================================
//ショップ画面コントローラー
//=========================================================
public class ShopController : MonoBehaviour
{
    private ShopItemShopScreen            m_ItemShopScreen;

    private ShopHavingItemListScreen      m_HavingItemListScreen;

    private ShopCoinShopScreen            m_CoinShopScreen;

    private ShopTopScreen                       m_ShopTopScreen;

    /// <summary>
    /// True while showGemShopImpl is running; Start does not fade in while this is set.
    /// </summary>
    private bool                          m_PlayingEvents;

    // 初期化
    void Awake()
    {
        GameObject.Find( "ShopConfirmDialogSD.psd" ).AddComponent<ShopConfirmDialogController>();
        m_CoinShopScreen            = GameObject.Find( "ShopCoinShopListSD.psd" ).AddComponent<ShopCoinShopScreen>();
        m_ItemShopScreen            = GameObject.Find( "ShopItemShopListSD.psd" ).AddComponent<ShopItemShopScreen>();
        m_HavingItemListScreen      = GameObject.Find( "ShopHavingItemListSD.psd" ).AddComponent<ShopHavingItemListScreen>();
        m_ShopTopScreen             = GameObject.Find( "ShopTopSD.psd" ).AddComponent<ShopTopScreen>();

        m_PlayingEvents = false;

        //戻り値は無し
        return;
    }

    IEnumerator Start()
    {
        Fade                  fade         = calvonor.SingletonMono<Fade>.instance;

        // アトラスのDL待機
        AtlasResolutionManager atlasMgr = AtlasResolutionManager.findComponent();
        StartCoroutine( atlasMgr.loadDLCAtlas() );
        while ( !atlasMgr.checkDowloadCompleted() )
        {
            // Yielding 0 waits one frame between checks.
            yield return 0;
        }

        //初期化
        AudioPlayer           audioPlayer  = AudioPlayer.findComponent();
        // Audio setup finishes before the screens initialize, and the BGM only starts at the end
        // of Start.
        yield return StartCoroutine( audioPlayer.setup( 0, GlobalDefine.Scene.SHOP ) );

        // Only the item, coin and owned-item screens get initialize; the top screen is only shown.
        m_ItemShopScreen.initialize();
        m_CoinShopScreen.initialize();
        m_HavingItemListScreen.initialize();

        //フェードイン終了待ち
        yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);

        //画面遷移
        m_ItemShopScreen.hideScreen();
        m_HavingItemListScreen.hideScreen();
        m_CoinShopScreen.hideScreen();
        m_ShopTopScreen.showScreen();

        calvonor.SingletonMono<ScreenManager>.instance.startEvents( gameObject);

        while( m_PlayingEvents ){
            yield return 0;
        }

        fade.startFadeIn( Color.black, null );
        // BGM再生
        audioPlayer.playBGMWithFade(true, 0.5f);

        calvonor.SingletonMono<LoadingIcon>.instance.hide();
        calvonor.SingletonMono<Tips>.instance.hide();
    }

    /** ショップトップ画面へ遷移 */
    private void showShopTop()
    {
        m_ItemShopScreen.hideScreen();
        m_HavingItemListScreen.hideScreen();
        m_CoinShopScreen.hideScreen();
        m_ShopTopScreen.showScreen();


        //戻り値は無し
        return;
    }

    /** アイテムショップへ遷移 */
    private void showItemShop()
    {
        m_ShopTopScreen.moveToItemShopScreen();
    }

    /** コインショップへ遷移 */
    private void showGemShop()
    {
        StartCoroutine( showGemShopImpl() );
    }

    private IEnumerator showGemShopImpl(){
        m_PlayingEvents = true;
        yield return StartCoroutine( m_ShopTopScreen.moveToCoinShopScreen() );
        //画面遷移時に戻るボタンのイベントを登録
        EventDelegate.Set( m_ShopTopScreen.captionRoot.coinShopCaption.backButton.onClick, delegate(){ calvonor.SingletonMono<ScreenManager>.instance.moveToBack(); CommonSEPlayer.findComponent().playCancel(); } );

        m_PlayingEvents = false;
    }
}
