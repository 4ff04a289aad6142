/*
 * Runs one layout pass on the next Update after being enabled, then disables itself. It re-sorts
 * and repositions the UIGrid on this object. It then either snaps the UIScrollView back within
 * bounds and to its start, or, when m_IsReset is set, sets its vertical drag amount to
 * i_CurrentValue and clears the flag.
 */
using UnityEngine;

public class ScrollViewRepositioner : MonoBehaviour {
	
	public bool m_IsReset = false;
	public float i_CurrentValue;

	private UIGrid m_Grid;
	private UIScrollView m_ScrollView;
	private bool m_IsReposition = false;
	private UIGrid.Sorting m_SortType = UIGrid.Sorting.Alphabetic;

	protected void Awake(){
		this.m_Grid = base.GetComponent<UIGrid>();
		this.m_ScrollView = base.GetComponent<UIScrollView>();
	}

	protected void Update()
	{
		this.run ();
	}
	
	public void run(){
		if(m_Grid) {
			// Reapplied each pass so a custom sort chosen through setCustomSort stays in effect.
			m_Grid.sorting = m_SortType;
			m_Grid.Reposition ();
		}
		if(m_ScrollView && !m_IsReset)
		{
			m_ScrollView.RestrictWithinBounds (true);
			m_ScrollView.MoveRelative(Vector3.zero);
			m_ScrollView.UpdatePosition();
			m_ScrollView.ResetPosition();
		}
		if (m_IsReset == true) {
			// x is 0 and y takes i_CurrentValue, so 0 and 1 are the two ends of vertical
			// scrolling.
			m_ScrollView.SetDragAmount (0f, i_CurrentValue, true);
			this.m_IsReset = false;
		}
		
		this.enabled = false;
	}

	public UIScrollView scrollView {
		get {
			return this.m_ScrollView;
		}
	}

	public UIGrid grid {
		get {
			return m_Grid;
		}
	}

	public void setCustomSort(BetterList<Transform>.CompareFunc onCustomSort){
		m_SortType = UIGrid.Sorting.Custom;

		// Covers calls made before Awake has cached the grid.
		if (grid == null)
			m_Grid = this.GetComponent<UIGrid> ();

		grid.sorting = m_SortType;
		grid.onCustomSort = onCustomSort;
	}
}
