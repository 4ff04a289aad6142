/*
 * Adds a UIGrid to its GameObject on Awake; one setUp call then sets that grid's arrangement and
 * single cell size, and destroys only this helper, leaving the configured UIGrid in place.
 */
using UnityEngine;

/// <summary>
/// UIGrid付与を制御
/// </summary>
public class AddUIGrid : MonoBehaviour
{
	private UIGrid m_UIGrid;

	public UIGrid UIGrid
	{
		get { return m_UIGrid; }
		set { this.m_UIGrid = value; }
	}
	
	
	void Awake ()
	{
		m_UIGrid = gameObject.AddComponent<UIGrid>();
	}
	
	public void setUpVertical(int i_ListObjHeight)
	{
	    m_UIGrid.arrangement = UIGrid.Arrangement.Vertical;
	    m_UIGrid.cellWidth = 0;
	    m_UIGrid.cellHeight = i_ListObjHeight;
		Destroy(this);
	}

	public void setUpHorizontal(int i_ListObjWidth)
	{
		m_UIGrid.arrangement = UIGrid.Arrangement.Horizontal;
		m_UIGrid.cellWidth = i_ListObjWidth;
		m_UIGrid.cellHeight = 0;
		Destroy(this);
	}
}
