/*
 * Builds a vertical NGUI scroll bar for the sibling object named ScrollView. atach instantiates
 * the CommonScrollBarSD.psd prefab from Resources under the same parent, reusing it on later
 * calls, and gives its sprites colliders. It then binds the bar to the scroll view, starting at
 * value 0 and filling top to bottom, and copies the view panel's depth to the bar. setAnchor needs
 * atach first.
 */
using UnityEngine;

public class ScrollBarController : MonoBehaviour {
	
	public UIScrollBar myScrollBar {
		get {
			return m_MyScrollBar;
		}
	}
	public UIScrollView myScrollView {
		get {
			return m_MyScrollView;
		}
	}
	
	UIScrollBar m_MyScrollBar;
	UIScrollView m_MyScrollView;
	
	UISprite m_BarSprite;
	UISprite m_BgSprite;

	private void create(){

		//作成
		GameObject prefab = Resources.Load("CommonScrollBarSD.psd") as GameObject;
		if (prefab == null) {
			throw new UnityException("Resources CommonScrollBarSD.psd is Not Found");
		}
		// The prefab is still loaded and checked on repeat calls, so a missing prefab throws even
		// when a bar already exists.
		if (m_MyScrollBar) return;														//早期リターン

		GameObject newObject = Object.Instantiate (prefab) as GameObject;				//インスタンス化

		newObject.transform.parent = transform.parent;									//ゲームオブジェクトの初期化
		newObject.transform.localScale = Vector3.one;
		newObject.transform.localPosition = Vector3.zero;
		
		newObject.name = "ScrollBar";

		// The prefab must contain ScrollBar with children ScrollBarBar and ScrollBarBg; otherwise
		// FindChild returns null and GetComponent throws.
		m_MyScrollBar = newObject.transform.FindChild ("ScrollBar").GetComponent<UIScrollBar>();
		m_BarSprite = newObject.transform.FindChild ("ScrollBar/ScrollBarBar").GetComponent<UISprite>();
		m_BgSprite = newObject.transform.FindChild ("ScrollBar/ScrollBarBg").GetComponent<UISprite>();

		// NGUI routes touch input through colliders, so both sprites need one to be dragged or
		// tapped.
		m_BarSprite.gameObject.AddComponent<BoxCollider>();
		m_BgSprite.gameObject.AddComponent<BoxCollider>();
	}

	public void atach(){
		create ();

		// Looked up on the parent, so ScrollView must be a sibling of this object.
		m_MyScrollView = transform.parent.Find ("ScrollView").GetComponent<UIScrollView>();

		m_MyScrollView.verticalScrollBar = m_MyScrollBar;
		// Keeps the foreground width but gives it the background's full height.
		m_MyScrollBar.foregroundWidget.SetDimensions(m_MyScrollBar.foregroundWidget.width ,m_MyScrollBar.backgroundWidget.height);
		m_MyScrollBar.foregroundWidget.transform.localPosition = Vector3.zero;
		m_MyScrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
		
		m_MyScrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
		m_MyScrollBar.value = 0.0f;
		m_MyScrollView.UpdateScrollbars();

		// The bar's panel takes the scroll view panel's depth.
		int i = m_MyScrollView.GetComponent<UIPanel>().depth;

		setDepth (i);
	}

	public void setDepth(int i_Depth){
		UIPanel tPanel = m_MyScrollBar.gameObject.GetComponent<UIPanel>();
		tPanel.depth = i_Depth;
	}

	public void setAnchor()
	{ 			
		// Copied so the -20 and +20 offsets do not change the scroll view panel's own anchors;
		// each end moves 20 units toward the middle.
		UIRect.AnchorPoint topAnchor = copyAnchor(m_MyScrollView.panel.topAnchor);
		topAnchor.absolute -= 20 ;

		UIRect.AnchorPoint bottomAnchor = copyAnchor(m_MyScrollView.panel.bottomAnchor);
		bottomAnchor.absolute += 20;

		// Both sprites share the same two AnchorPoint instances.
		m_BgSprite.topAnchor = topAnchor;
		m_BgSprite.bottomAnchor = bottomAnchor;
		m_BgSprite.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        spriteUpdate (m_BgSprite);

        m_BarSprite.topAnchor = topAnchor;
        m_BarSprite.bottomAnchor = bottomAnchor;
        m_BarSprite.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        spriteUpdate (m_BarSprite);

	}

	private UIRect.AnchorPoint copyAnchor(UIRect.AnchorPoint baseAnchor) {
		return new UIRect.AnchorPoint()
		{
			target = baseAnchor.target,
			relative = baseAnchor.relative,
			absolute = baseAnchor.absolute
		};
	}
		
	private void spriteUpdate (UISprite i_Target){
		i_Target.updateAnchors = UIRect.AnchorUpdate.OnEnable;
		// ResetAnchors re-resolves the anchor targets, then UpdateAnchors applies them immediately
		// instead of waiting for OnEnable.
		i_Target.ResetAnchors ();
		i_Target.UpdateAnchors ();
	}
}
