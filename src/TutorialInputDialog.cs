/*
 * Switches between the name entry and name confirmation panels, which are created on child objects
 * in Awake, and can hide the whole dialog.
 */
using UnityEngine;

public class TutorialInputDialog : MonoBehaviour {
	
	private TutorialInputName m_InputName;
	private TutorialNameConfirm m_Confirm;
	
	private void Awake() {
		
		m_InputName = transform.FindChild( "InputPlayerName/PlayerNameInput" ).gameObject.AddComponent<TutorialInputName>();
		
		m_Confirm = transform.FindChild( "InputPlayerName/PlayerNameConfirm" ).gameObject.AddComponent<TutorialNameConfirm>();
	}
	
	public void showInputName() {
		m_Confirm.hide();
		
		m_InputName.show();
	}
	
	public void showConfirmName() {
		m_InputName.hide();
		
		m_Confirm.show();
	}
	
	/// <summary>
	/// Deactivating this object hides both child panels, whatever state each was left in.
	/// </summary>
	public void hideAllDialog() {
		
		m_InputName.hide();
		
		m_Confirm.show();
		
		gameObject.SetActive( false );
	}
}
