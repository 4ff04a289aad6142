using UnityEngine;

/// <summary>
/// 応接間画面
/// </summary>
public class HomeScreen : ScreenBase
{
	// ================================ //
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Captions are cleared both when this screen appears and when it disappears.
		hideCaption ();
	}
	
	void OnDisable()
	{
		hideCaption ();
	}
}
