/*
 * Shows either the commercial-transactions text or the usage policy in one scrollable info dialog.
 * Awake caches the captions, views, background and close button, gives the background a resizing
 * collider, creates an OutOfArea collider below the background to catch outside taps, and raises
 * two panel depths. Each enable hides every part, so showSCTA or showUsePolicy must be called
 * after enabling to show a view. Closing with the button or an outside tap hides the dialog, shows
 * the coin list again, plays the cancel sound and shows the coin shop caption.
 */
using UnityEngine;

//=========================================================
// SCTAを表示する
//=========================================================
public class ShopInfoDialog : MonoBehaviour
{
    public GameObject m_BgLine;

    public UISprite  m_DialogBg;

    public GameObject m_CaptionSCTA;

    public GameObject m_CaptionUsePolicy;

    public GameObject m_SCTAView;

    public GameObject m_UsePolicyView;

    public UIButton m_Close;

    private UILabel m_Body;

    private OutOfAreaCollider   m_OutOfAreaColl;

    void Awake()
    {
        Transform     info = transform.FindChild( "InfoDialog" );

        m_BgLine              = info.FindChild( "BgLine" ).gameObject;
        m_DialogBg            = info.FindChild( "DialogBg" ).GetComponent<UISprite>();

        m_CaptionSCTA         = info.FindChild( "CaptionSCTA" ).gameObject;
        m_CaptionUsePolicy    = info.FindChild( "CaptionUsePolicy" ).gameObject;

        m_SCTAView            = info.FindChild( "InfoDialogView/ScrollView/SCTA" ).gameObject;
        m_UsePolicyView       = info.FindChild( "InfoDialogView/ScrollView/UsePolicy" ).gameObject;

        // Body2 of the SCTA view receives its text from the master text table in Start.
        m_Body = m_SCTAView.transform.FindChild("Body2").GetComponent<UILabel>();

        m_Close               = info.Find( "Close" ).GetComponent<UIButton>();

        //背景にコリジョンをつける
        BoxCollider bcol = m_DialogBg.gameObject.AddComponent<BoxCollider>();
        // The collider starts at the sprite's current size and then follows it through
        // autoResizeBoxCollider.
        bcol.size = m_DialogBg.localSize;
        m_DialogBg.autoResizeBoxCollider = true;

        //ダイアログ外の閉じるためのボタン
        GameObject outOfArea = new GameObject( "OutOfArea" );
        outOfArea.transform.parent = info;
        outOfArea.transform.localScale = Vector3.one;
        outOfArea.layer = gameObject.layer;
        m_OutOfAreaColl = outOfArea.AddComponent<OutOfAreaCollider>();
        // Set two below the background's depth so that the outside catcher sits beneath the
        // dialog.
        m_OutOfAreaColl.depth = m_DialogBg.depth - 2;

        // Depth調整
        transform.FindChild("InfoDialog").GetComponent<UIPanel>().depth++;
        transform.FindChild("InfoDialog/InfoDialogView/ScrollView").GetComponent<UIPanel>().depth++;
    }

    void OnEnable()
    {
        // Every enable starts with all parts hidden.
        dialogAllHide();
    }

    void Start()
    {
        ShopCoinShopScreen shopCoinScreen = GameObject.Find("ShopCoinShopListSD.psd").GetComponent<ShopCoinShopScreen>();

        // Set replaces any earlier handler and Add then appends the caption call, so the button
        // hides the dialog, shows the list, plays the sound and then shows the caption; the
        // outside tap runs the same steps in one delegate.
        EventDelegate.Set( m_Close.onClick, delegate(){    hideDialog();
                                                           shopCoinScreen.coinList.showList();
                                                           CommonSEPlayer.findComponent().playCancel();} );
        EventDelegate.Add( m_Close.onClick, shopCoinScreen.showCaption );

        m_OutOfAreaColl.onClick = delegate(){    hideDialog();
                                                 shopCoinScreen.coinList.showList();
                                                 CommonSEPlayer.findComponent().playCancel();
                                                 shopCoinScreen.showCaption();};

        // The text is loaded once, from the entry MSG_SHOP_SCTA.
        m_Body.text = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_SHOP_SCTA").message;
    }

    public void showSCTA()
    {
        m_CaptionSCTA.SetActive( true );
        m_SCTAView.SetActive( true );
        showDialogBg();
    }

    public void showUsePolicy()
    {
        m_CaptionUsePolicy.SetActive( true );
        m_UsePolicyView.SetActive( true );
        showDialogBg();
    }

    private void showDialogBg()
    {
        m_BgLine.SetActive( true );
        m_DialogBg.gameObject.SetActive( true );
        m_Close.gameObject.SetActive( true );
    }

    private void dialogAllHide()
    {
        m_CaptionSCTA.SetActive( false );
        m_SCTAView.SetActive( false );
        m_CaptionUsePolicy.SetActive( false );
        m_UsePolicyView.SetActive( false );
        m_BgLine.SetActive( false );
        m_DialogBg.gameObject.SetActive( false );
        m_Close.gameObject.SetActive( false );
    }

    public void hideDialog()
    {
        // Only the root is switched off; the parts keep their state until the next OnEnable hides
        // them.
        gameObject.SetActive( false );
    }
}
