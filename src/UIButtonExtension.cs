using UnityEngine;

/// <summary>
/// Switches for a UIButton that NGUI does not offer in one call.
/// </summary>
public static class UIButtonExtension {

	/// <summary>
	/// Turns only the button's collider on or off: taps stop reaching it, its look stays.
	/// </summary>
	public static void setColliderEnaibled (this UIButton button, bool value){
		button.collider.enabled = value;
	}

	/// <summary>
	/// Enables or disables the button as NGUI does: collider and disabled colour together.
	/// </summary>
	public static void setEnabled (this UIButton button, bool value){
		button.isEnabled = value;
	}
}
