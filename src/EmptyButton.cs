using UnityEngine;
/// <summary>
/// The empty-slot icon's button on a thumb: shown or hidden, and touchable or not.
/// </summary>
public class EmptyButton : MonoBehaviour {
	public UIButton button;
	public UISprite emptyIcon;
	private bool m_IsUsed = false;
	private bool m_IsUsedButton = true;

	void Awake() {
		isUsed = gameObject.activeSelf;
	}

	public bool isUsed {
		get{ return m_IsUsed; }
		set {
			this.m_IsUsed = value; gameObject.SetActive(this.m_IsUsed);
		}
	}

	/// <summary>
	/// Only the collider is switched; the button's colour state is left to the caller.
	/// </summary>
	public bool isUsedButton {
		get{ return m_IsUsedButton; }
		set {
			this.m_IsUsedButton = value; button.setColliderEnaibled(this.m_IsUsedButton);
		}
	}
}
