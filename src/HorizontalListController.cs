/*
 * Caches the NGUI wrap content, center-on-child and CenterOnTarget components on this object and
 * the scroll view on its parent, then exposes them. Subclasses call InitList to lay out and center
 * the list.
 */
using UnityEngine;

public class HorizontalListController : MonoBehaviour {
	
	protected UIScrollView		m_ScrollView;
	protected UIWrapContent		m_WrapContent;
	protected UICenterOnChild	m_CenterOnChild;
	protected CenterOnTarget	m_CenterOnTarget;

	protected virtual void Awake () {
		m_WrapContent = gameObject.GetComponent<UIWrapContent>();
		m_CenterOnChild = gameObject.GetComponent<UICenterOnChild>();
		m_ScrollView = transform.parent.GetComponent<UIScrollView>();
		m_CenterOnTarget = GetComponent<CenterOnTarget>();
	}
	
	protected void InitList()
	{
		// The order matters: children are sorted by name, then repositioned by the wrap, and only
		// then is the view recentred on the nearest child.
		m_WrapContent.SortAlphabetically();
		m_WrapContent.WrapContent();
		m_CenterOnChild.Recenter();
	}
	
	public UIScrollView UIScrollView{get{return m_ScrollView;}}
	public UIWrapContent UIWrapContent{get{return m_WrapContent;}}
	public UICenterOnChild UICenterOnChild{get{return m_CenterOnChild;}}
	public CenterOnTarget CenterOnTarget{get{return m_CenterOnTarget;}}
}
