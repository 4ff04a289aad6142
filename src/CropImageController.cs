/*
 * Holds the ready-to-harvest crop sprites: a background plus one sprite per crop type, indexed by
 * type id. changeCropImagebyId shows the background and one crop.
 */
using UnityEngine;

public class CropImageController : MonoBehaviour {
	

	public UISprite[] m_CropImage;
	public UISprite m_CropBg;
	private UISprite m_Current;
	public UISprite current
	{
		get
		{
			return m_Current;
		}
	}

	public void init () {
		// The first sprite found becomes the background. Every other sprite gets a DragCropObject
		// with its own collider, and all start hidden.
		m_CropImage = GetComponentsInChildren<UISprite> ();
		m_CropBg = m_CropImage [0];
		foreach (UISprite sprite in m_CropImage) {
			if(sprite ==m_CropBg){
				continue;
			}
			sprite.gameObject.AddComponent<DragCropObject> ().init ();
		}
		deactiveAll ();
	}
	
	public void changeCropImagebyId(int i_TypeId){
		if (m_Current) {
			m_Current.gameObject.SetActive (false);
		}
		// i_TypeId must be a valid index into m_CropImage; the previously shown crop is hidden
		// first.
		m_Current = m_CropImage [i_TypeId];
		m_CropBg.gameObject.SetActive (true);
		m_Current.gameObject.SetActive (true);
	}
	
	public void deactiveAll(){
		foreach (UISprite sprite in m_CropImage) {
			sprite.gameObject.SetActive (false);
		}
	}
	
	public void fitDepth(int i_Depth){
		foreach (UISprite sprite in m_CropImage) {
			// Each sprite's own depth is raised by i_Depth, which keeps the order among the crop
			// sprites.
			sprite.gameObject.AddComponent<DepthController> ().fitDepth(i_Depth);
		}
	}
	
	public void activateCollider(bool value)
	{	// ドラッグ中にCropImageにレイが重なると収穫処理が2回読んで落ちるのでreciver作るまで一時的に
		for (int i = 0; i < m_CropImage.Length; i++) {
			var collider = m_CropImage [i].gameObject.GetComponent<BoxCollider> ();
			// The background gets no collider from init, so it is skipped here.
			if(collider == null){
				continue;
			}
			collider.enabled = value;
		}
	}
}
