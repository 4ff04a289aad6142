/*
 * At Start, scales the object uniformly by 1.5 × width / height when that exceeds 1 (1920×1080
 * gives 2.67), then removes itself.
 */
using UnityEngine;

public class ScaleBasedOnWidth : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		float scale = 1.5f * Screen.width / Screen.height;

		if (scale > 1f){
			gameObject.transform.localScale = new Vector3(scale, scale, scale);
		}

		Destroy(this);	
	}
}
