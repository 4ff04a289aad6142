/*
 * Keeps the whole design width visible by switching the UIRoot on this object to fixed-size
 * scaling. The manual height comes from a 640×960 design size by default. Runs at Awake, also in
 * edit mode; ratio gives screen height over manual height, or 1 without a UIRoot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {

	private UIRoot uiRoot_;

	public int manualWidth = 640;
	public int manualHeight = 960;
	
	//自身のScaleファクター
	public float ratio
	{
		get {
			if (!uiRoot_)
				return 1f;
			return (float)Screen.height/(float)uiRoot_.manualHeight;
		}
	}

	void Awake() 
	{
		uiRoot_ = GetComponent<UIRoot>();
		execute ();
	}
	
	void execute()
	{
		if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0)
			return;
		
		var h = manualHeight;
		// For a 750×1334 screen this is 1334×640 / (750×960) ≈ 1.186, so the height becomes 1138;
		// screens wider than the design keep 960.
		var aspectRatio = (float)(Screen.height * manualWidth) / (Screen.width * manualHeight);
		if (aspectRatio > 1f) {
			h =  (int)(h * aspectRatio);
		}
		if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
		if (uiRoot_.manualHeight != h)
			uiRoot_.manualHeight = h;
		if (uiRoot_.minimumHeight > 1)
			uiRoot_.minimumHeight = 1;
		if (uiRoot_.maximumHeight < int.MaxValue)
			uiRoot_.maximumHeight = int.MaxValue;
	}
}
