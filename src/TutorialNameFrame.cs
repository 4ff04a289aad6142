/*
 * Makes the player name frame tappable: a tap opens the on-screen keyboard to edit the name label,
 * which starts with the initial name from text data.
 */
using UnityEngine;
using calvonor;

public class TutorialNameFrame : MonoBehaviour {
	public EditLabel m_EditLabel;
	
	private UILabel m_NameLabel;
	
	private void Awake() {
		// The collider matches the sprite's width and height so the whole frame receives OnClick.
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		UISprite sprite = GetComponent<UISprite>();
		collider.size = new Vector3( sprite.width, sprite.height );
		
		m_EditLabel = gameObject.AddComponent<EditLabel>();
		
		m_NameLabel = transform.parent.FindChild( "InputName" ).GetComponent<UILabel>();
	}
	
	private void Start() {
		m_NameLabel.text = SingletonMono<FixedData>.instance.textData.findFromDefineName( "INITIAL_PLAYER_NAME" ).message;
	}
	
	private void OnClick() {
		m_EditLabel.openKeyboard(
			m_NameLabel,
			GlobalDefine.PLAYER_NAME_MAX_LENGTH,
			changeCallBack,
			TouchScreenKeyboardType.Default
		);
	}
	
	/// <summary>
	/// If the player clears the name, the label falls back to EditLabel's previous name, so it is
	/// never left empty.
	/// </summary>
	private void changeCallBack() {
		if( m_NameLabel.text == string.Empty ) {
			m_NameLabel.text = m_EditLabel.oldName;
		}
	}
}
