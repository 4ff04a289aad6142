/*
 * Runs the age check shown before coin purchases, using one panel with three age brackets and a
 * second panel that asks for agreement. Each bracket button stores the chosen age type on the
 * Store singleton. Under 15 and 16 to 19 switch to the agreement panel, while 20 and over closes
 * the dialog and shows the coin list at once. Agreeing closes the dialog and shows the list;
 * declining hides the coin shop screen and returns to its preScreen. Awake reads the
 * ShopCoinShopScreen from the direct parent, so the dialog must sit right under it.
 */
using UnityEngine;

public class ShopAgeVerificationDialog : MonoBehaviour
{
    GameObject m_AgeVerification;
    GameObject m_AgeVerificationConfirm;
    ShopCoinShopScreen m_MyScreen;

    void Awake()
    {
        m_MyScreen = transform.parent.GetComponent<ShopCoinShopScreen>();

        m_AgeVerification = transform.FindChild( "AgeVerification" ).gameObject;
        m_AgeVerificationConfirm = transform.FindChild( "AgeVerificationConfirm" ).gameObject;

        BoxCollider col = gameObject.AddComponent<BoxCollider>();
        // A full-screen collider on the dialog root makes taps outside the buttons land on the
        // dialog rather than on controls behind it.
        col.size = GlobalDefine.SCREEN_COLLIDER_SIZE;

        CommonSEPlayer m_SEPlayer = CommonSEPlayer.findComponent();

        // 年齢ボタン
        UIButton button15 = m_AgeVerification.transform.FindChild("Less15").GetComponent<UIButton>();
        UIButton button19 = m_AgeVerification.transform.FindChild("More16Less19").GetComponent<UIButton>();
        UIButton button20 = m_AgeVerification.transform.FindChild("More20").GetComponent<UIButton>();
        // Each handler runs its action first and then plays its sound: a tap for the brackets, and
        // the yes or cancel sound for the agreement buttons.
        EventDelegate.Set( button15.onClick, delegate(){ pushLess15();  m_SEPlayer.playTap(); } );
        EventDelegate.Set( button19.onClick, delegate(){ pushMore16Less19();  m_SEPlayer.playTap(); } );
        EventDelegate.Set( button20.onClick, delegate(){ pushMore20();  m_SEPlayer.playTap(); } );

        // 確認ダイアログボタン
        UIButton buttonYes = m_AgeVerificationConfirm.transform.FindChild("YesNo/Yes").GetComponent<UIButton>();
        UIButton buttonNo = m_AgeVerificationConfirm.transform.FindChild("YesNo/No").GetComponent<UIButton>();
        EventDelegate.Set( buttonYes.onClick, delegate(){ pushAgreeYes(); m_SEPlayer.playYes(); } );
        EventDelegate.Set( buttonNo.onClick, delegate(){ pushAgreeNo();   m_SEPlayer.playCancel(); } );
    }

    /** 15歳以下だった時 */
    void pushLess15()
    {
        calvonor.SingletonMono<Store>.instance.ageType = GlobalDefine.AgeType.LESS15;

        // 確認ダイアログ表示
        showAgreeConfirmDialog();
    }

    /** 16歳～19歳だった時 */
    void pushMore16Less19()
    {
        calvonor.SingletonMono<Store>.instance.ageType = GlobalDefine.AgeType.MORE16_LESS19;

        // 確認ダイアログ表示
        showAgreeConfirmDialog();
    }

    /** 20歳以上だった時 */
    void pushMore20()
    {
        // This bracket has no agreement step, so the dialog closes and the list opens directly.
        hideDialog();

        calvonor.SingletonMono<Store>.instance.ageType = GlobalDefine.AgeType.MORE20;

        // リスト表示
        m_MyScreen.coinList.showList();
    }

    /** 確認OKを押した時 */
    void pushAgreeYes()
    {
        hideDialog();
        // リスト表示
        m_MyScreen.coinList.showList();
    }

    /** 確認NOを押した時 */
    void pushAgreeNo()
    {
        // Declining keeps the age type already stored and goes back to the screen held in
        // preScreen.
        m_MyScreen.hideScreen();
        m_MyScreen.preScreen.showScreen();
    }

    public void showAgeConfirmDialog()
    {
        // The root is activated together with exactly one of the two panels, so only the bracket
        // choice is visible.
        gameObject.SetActive( true );
        m_AgeVerification.SetActive( true );
        m_AgeVerificationConfirm.SetActive( false );
    }

    public void showAgreeConfirmDialog()
    {
        gameObject.SetActive( true );
        m_AgeVerification.SetActive( false );
        m_AgeVerificationConfirm.SetActive( true );
    }

    public void hideDialog()
    {
        gameObject.SetActive( false );
    }
}
