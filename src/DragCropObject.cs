/*
 * Makes a crop sprite harvestable by dragging it upward, by releasing or dragging out after a
 * short move, or by clicking. Each path sends checkStatus to the object three parents up.
 * m_IsHarvested allows one send until disable resets the position and the flag.
 */
using UnityEngine;

public class DragCropObject : MonoBehaviour {
	
	private Vector3 m_StartLoacalPos;

	/// <summary>
	/// This is a squared distance: 1600 means 40 units, and 1600&gt;&gt;4 = 100 means 10 units.
	/// </summary>
	private int m_RequireDistance = 1600;

	private GameObject m_Block;
	private bool m_IsHarvested;
	private BoxCollider m_Collider;
	

	public void init(){
		m_Collider = gameObject.AddComponent<BoxCollider>();
		m_Collider.size = new Vector3(100,100,1);
		m_StartLoacalPos = transform.localPosition;
		m_Block=transform.parent.parent.parent.gameObject;
	}
	
	void OnDisable()
	{
		reposition();
	}
	
	void reposition()
	{
		this.transform.localPosition = m_StartLoacalPos;
		m_IsHarvested=false;
	}
	
	void OnDrag(Vector2 delta)
	{
		if(m_IsHarvested){
			return;
		}
		Vector2 pos = UICamera.lastTouchPosition; 
		Vector2 worldPos =UICamera.currentCamera.ScreenToWorldPoint(pos);
		// The sprite follows the touch's y only while it moves upward.
		if(worldPos.y >transform.position.y ){

			transform.position= new Vector3(transform.position.x, worldPos.y,transform.position.z);
		}
		if (Vector3.SqrMagnitude (transform.localPosition-m_StartLoacalPos) > m_RequireDistance) {
			m_IsHarvested=true;
			m_Block.SendMessage("checkStatus",SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnDragOut(){
		if(m_IsHarvested){
			return;
		}
		// Releasing or dragging out needs only 10 units of movement, compared with 40 while
		// dragging.
		if (Vector3.SqrMagnitude (transform.localPosition-m_StartLoacalPos) < m_RequireDistance>>4) {
			return;
		}
		m_IsHarvested=true;
		m_Block.SendMessage("checkStatus",SendMessageOptions.DontRequireReceiver);		
	}

	void OnPress(bool isPressed){
		if (isPressed) {
			return;
		}
		if(m_IsHarvested){
			return;
		}
		if (Vector3.SqrMagnitude (transform.localPosition-m_StartLoacalPos) < m_RequireDistance>>4) {
			return;
		}
		m_IsHarvested=true;
		m_Block.SendMessage("checkStatus",SendMessageOptions.DontRequireReceiver);
	}
	
	void OnClick(){
		if(m_IsHarvested){
			return;
		}
		m_IsHarvested=true;
		m_Block.SendMessage("checkStatus",SendMessageOptions.DontRequireReceiver);
	}
}
