/*
 * Sets up the dialog camera: in Awake its UICamera takes events only on a fixed layer mask and its
 * depth starts at 90.
 */
using UnityEngine;

public class CommonDialogCameraSetting : MonoBehaviour {
	private Camera m_DialogCamera;
	private UICamera m_UICarmra;
	void Awake () {
		m_DialogCamera = this.GetComponent<Camera>();
		m_UICarmra = this.GetComponent<UICamera>();
		LayerMask layer = (LayerMask)536870912;
		m_UICarmra.eventReceiverMask = layer;
		m_DialogCamera.depth = 90;
	}
	// Use this for initialization
	void Start () {
	}
	
	public void setDepth(int i_Depth){
		this.m_DialogCamera.depth = i_Depth;
		// The UICamera is disabled and enabled again so its enable handling runs after the depth
		// change.
		this.m_UICarmra.enabled = false;
		this.m_UICarmra.enabled = true;
	}
}
