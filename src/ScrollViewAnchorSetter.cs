/*
 * Anchors this panel once, with its bottom to the footer, its top to the header and its sides to
 * its own transform, then removes itself.
 */
using UnityEngine;

public class ScrollViewAnchorSetter : MonoBehaviour {

	private UIPanel m_Panel;
	
	void Awake () {
		m_Panel = GetComponent<UIPanel>();
		
		GameObject o_footer = GameObject.Find("CommonFooterMenuSD.psd/FooterMenu");	
		GameObject o_header = GameObject.Find("CommonHeaderMenuSD.psd/HeaderMenu");	
		
		m_Panel.bottomAnchor.target = o_footer.transform;
		// Relative 1 targets the footer's top edge, and absolute -8 places the bottom 8 units
		// below it.
		m_Panel.bottomAnchor.relative = 1.0f;
		m_Panel.bottomAnchor.absolute = -8;
		
		m_Panel.topAnchor.target = o_header.transform;
		// Relative 0 targets the header's bottom edge, and absolute 17 places the top 17 units
		// above it.
		m_Panel.topAnchor.relative = 0.0f;
		m_Panel.topAnchor.absolute = 17;
		
		m_Panel.rightAnchor.target = transform;
		m_Panel.rightAnchor.absolute = 0;
		
		m_Panel.leftAnchor.target = transform;
		m_Panel.leftAnchor.absolute = 0;
		
		m_Panel.updateAnchors = UIRect.AnchorUpdate.OnEnable;
		m_Panel.ResetAnchors();
		m_Panel.UpdateAnchors();
		// Only this component is destroyed; the anchors stay on the panel and are updated whenever
		// it is enabled.
		Destroy(this);
	}
}
