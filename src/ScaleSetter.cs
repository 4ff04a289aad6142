/*
 * At Start, when 1.5 × width / height is below 1 (640×1136 gives 0.85), scales x by it and y too
 * if isScaleY, setting z to 0, then removes itself.
 */
using UnityEngine;

public class ScaleSetter : MonoBehaviour {
	
	public bool isScaleY = true;
	// Use this for initialization
	void Start () {
		float scale = 1.5f * Screen.width / Screen.height;
		
		if (scale < 1f){
			if (isScaleY) {
				gameObject.transform.localScale = new Vector3(scale, scale);
			} else {
				gameObject.transform.localScale = new Vector3(scale, gameObject.transform.localScale.y);
			}
		}
		
		Destroy(this);	
	}
}
