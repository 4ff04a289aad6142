/*
 * Attaches the confirmation, coin error and completion dialogs to their child objects and prepares
 * their shared background. Awake gives the background a collider that resizes with the sprite and
 * raises the dialog panel depth by 3 so it draws over the shop screens. Start hides the controller
 * object and every dialog, and hideAllDialog can be called again later to close them together.
 */
using UnityEngine;

//=========================================================
//確認画面コントローラー
//=========================================================
public class ShopConfirmDialogController : MonoBehaviour
{
    public BuyCompletionDialog m_BuyCompletionDialog;

    public CoinErrorDialog m_CoinErrorDialog;

    public BuyConfirmDialog m_BuyConfirmDialog;

    public UISprite m_DialogBg;

	// Use this for initialization
    void Awake()
    {
        Transform Dialog = transform.FindChild("ShopConfirmDialog");

        m_BuyCompletionDialog  = Dialog.FindChild("Confirm/ShopBuyCompletion").gameObject.AddComponent<BuyCompletionDialog>();

        m_CoinErrorDialog      = Dialog.FindChild("CoinError").gameObject.AddComponent<CoinErrorDialog>();

        m_BuyConfirmDialog     = Dialog.FindChild("Confirm/ShopBuyConfirm").gameObject.AddComponent<BuyConfirmDialog>();

        m_DialogBg             = Dialog.FindChild("Confirm/DialogBg").GetComponent<UISprite>();
        
        //背景にコリジョンをつける
        m_DialogBg.gameObject.AddComponent<BoxCollider>();
        // The collider follows the sprite's size rather than keeping its initial bounds.
        m_DialogBg.autoResizeBoxCollider = true;

        //PanelのDepth設定
        UIPanel panel = Dialog.GetComponent<UIPanel>();
        panel.depth += 3;
    }

    void Start()
    {
        hideAllDialog();

        //戻り値は無し
        return;
    }

    public void hideAllDialog()
    {
        gameObject.SetActive(false);
        m_BuyConfirmDialog.hideDialog();
        m_CoinErrorDialog.hide();
        m_BuyCompletionDialog.hideDialog();
    }
}
