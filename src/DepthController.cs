/*
 * Adds a parent depth to the sprite on the same object once, then removes itself.
 */
using UnityEngine;

public class DepthController : MonoBehaviour {
	
	private UISprite m_Sprite;
	
	public void fitDepth (int i_ParentDepth){
		m_Sprite  = GetComponent<UISprite>();
		if (m_Sprite) {
			m_Sprite.depth =m_Sprite.depth + i_ParentDepth;
			GameObject.Destroy(this);
		}
	}
}
