/*
 * Wraps two gift dialogs, the children "GiftDialog1" and "GiftDialog2". Awake attaches their
 * components and hides both, and the methods only forward show and hide calls. The first dialog
 * takes a list row and an OK callback, while the second shows either a plain state or a login
 * bonus by reward id.
 */
using UnityEngine;

public class HomeGiftDialog : MonoBehaviour
{
	private HomeGiftFirstDialog m_FirstDialog;
	private HomeGiftSecondDialog m_SecondDialog;

	private void Awake()
	{
		m_FirstDialog = transform.FindChild( "GiftDialog1" ).gameObject.AddComponent<HomeGiftFirstDialog>();
		m_SecondDialog = transform.FindChild( "GiftDialog2" ).gameObject.AddComponent<HomeGiftSecondDialog>();
		m_FirstDialog.hide();
		m_SecondDialog.hide();
	}

	public void showFirstDialog( HomeGiftListObj i_ListObj, System.Action okButtonCallBack )
	{
		m_FirstDialog.show( i_ListObj, okButtonCallBack );
	}

	public void hideFirstDialog()
	{
		m_FirstDialog.hide();
	}

	public void showSecondDialog()
	{
		m_SecondDialog.show();
	}

	public void showLoginBonus(int i_RewardId)
	{
		m_SecondDialog.showLoginBonus( i_RewardId );
	}

	public void hideSecondDialog()
	{
		m_SecondDialog.hide();
	}
}
