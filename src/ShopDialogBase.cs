/*
 * Base for shop dialogs that share one dialog frame. Awake finds the background, the tiled
 * background and the Yes, No and OK buttons under the parent, and keeps the object three levels up
 * as the outer container. showDialogYesNo and showDialogOk switch on the container, the
 * backgrounds and the matching buttons while switching the other buttons off; hideDialog switches
 * everything off. show is an empty virtual that subclasses override to set text for a ShopItem.
 */
using UnityEngine;

//=========================================================
//Shopで使うDialog基底クラス
//=========================================================
public class ShopDialogBase : MonoBehaviour
{
    public UIButton m_YesButton;

    public UIButton m_NoButton;

    public UIButton m_OkButton;

    public GameObject m_DialogBG;

    public GameObject m_DialogBGTile;

    GameObject m_Parent;

	// Use this for initialization
	protected virtual void Awake ()
    {
        Transform dialog = transform.parent;

        //背景Obj
        m_DialogBG = dialog.Find("DialogBg").gameObject;
        m_DialogBGTile = dialog.Find("DialogBgTiled").gameObject;

        //ボタンを取得
        m_YesButton = dialog.Find("YesNo/Yes").GetComponent<UIButton>();
        m_NoButton  = dialog.Find("YesNo/No").GetComponent<UIButton>();

        m_OkButton  = dialog.Find("Ok/ConfirmOk").GetComponent<UIButton>();

        // Needs at least three ancestors; this outer object is switched on by both show methods
        // and off by hideDialog.
        m_Parent = transform.parent.parent.parent.gameObject;
    }

    /** ダイアログのYesNoを表示 */
    public void showDialogYesNo()
    {
        m_Parent.SetActive(true);
        m_OkButton.gameObject.SetActive(false);
        //背景Objを有効にする
        m_DialogBG.SetActive(true);
        m_DialogBGTile.SetActive(true);
        m_YesButton.gameObject.SetActive(true);
        m_NoButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
        // The frame parent is switched on as well, because the buttons and backgrounds live under
        // it.
        transform.parent.gameObject.SetActive(true);
    }

    /** ダイアログのOkを表示 */
    public void showDialogOk()
    {
        m_Parent.SetActive(true);
        //背景Objを有効にする
        m_YesButton.gameObject.SetActive(false);
        m_NoButton.gameObject.SetActive(false);
        m_DialogBG.SetActive(true);
        m_DialogBGTile.SetActive(true);
        m_OkButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
        transform.parent.gameObject.SetActive(true);
    }

    /** ダイアログを隠す */
    public virtual void hideDialog()
    {
        // Every part is switched off here, so both show methods set each part they need back on.
        m_Parent.SetActive(false);
        m_YesButton.gameObject.SetActive(false);
        m_NoButton.gameObject.SetActive(false);
        m_OkButton.gameObject.SetActive(false);
        m_DialogBG.SetActive(false);
        m_DialogBGTile.SetActive(false);
        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    /** ダイアログに文字を設定する */
    public virtual void show(ShopItem i_ShopItem)
    {        
        //戻り値は無し
        return;
    }
}
