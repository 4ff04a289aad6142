using UnityEngine;

/// <summary>
/// The scene's shared dialog object ("CommonConfirmDialogSD.psd"): a large and a small confirm
/// dialog.
/// </summary>
public class CommonConfirmDialog : MonoBehaviour
{
	public ConfirmDialog confirmDialog;
	public SmallConfirmDialog smallConfirmDialog;

	/// <summary>
	/// Links both dialogs to their parts and hides them; Dialog calls this again after every scene
	/// load.
	/// </summary>
	public void initialize()
	{
		confirmDialog.initialize();
		smallConfirmDialog.initialize();
	}
}
