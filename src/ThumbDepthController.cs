using UnityEngine;

/// <summary>
/// Moves a whole thumb up or down in draw order: every widget under it gets the same offset, so a
/// dragged icon draws above its neighbours and the opposite offset puts it back.
/// </summary>
public class ThumbDepthController : MonoBehaviour {

	public void addDepth (int i_Depth){
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true)) {
			widget.depth = widget.depth + i_Depth;
		}
	}
}
