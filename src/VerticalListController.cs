/*
 * Base for vertical scroll lists on an object that already carries a UIGrid and a UIScrollView.
 * Awake caches both, adds a repositioner, and turns off dragging when the content fits.
 * isScrollFit tests whether the active rows fit the view, and the resetPosition overloads drive
 * the repositioner.
 */
using UnityEngine;

public class VerticalListController : MonoBehaviour {

	public GameObject 		m_ListObj;		// リストの中身

	protected UIScrollView	m_ScrollView;
	protected UIGrid		m_Grid;
	protected ScrollViewRepositioner m_Repositioner;
	private bool m_IsResetPos;

	protected virtual void Awake()
	{
		m_Grid = GetComponent<UIGrid> (); 
		m_ScrollView = GetComponent<UIScrollView> ();
		m_Repositioner = this.gameObject.AddComponent<ScrollViewRepositioner> ();
		// With disableDragIfFits, the scroll view ignores drags when all content already fits in
		// the panel.
		m_ScrollView.disableDragIfFits = true;
		// 慣性＋一番上、下にひっぱると戻るアニメーションを無効に。
		m_ScrollView.smoothDragStart = false;
	}

	// 基本的にサブクラスで宣言
	public virtual void createList() {}

	/// <summary>
	/// Counts only active children and assumes every row has the given height; for example, height
	/// 100 with 3 active rows and a 400-unit view gives 300 &lt; 400, so it returns true.
	/// </summary>
	public bool isScrollFit(int height) {
		int count = 0;
		for (int i = 0; i < transform.childCount; ++i) {
			// 非アクティブならスクロール判定外
			if (!transform.GetChild (i).gameObject.activeSelf) {
				continue;
			}
			++count;
		}

		// 項目が無い時には常にアクティブ状態
		if (count <= 0) {
			// An empty list counts as fitting.
			return true;
		}

		int viewSizeY = (int)m_ScrollView.panel.GetViewSize ().y;
		return height * count < viewSizeY;
	}

	public void resetPosition() {
		m_Repositioner.enabled = true;
	}

	/// <summary>
	/// Hands the previous scroll value to the repositioner and marks a reset, so it restores that
	/// position instead of doing a plain reset.
	/// </summary>
	public void resetPosition(float i_OldValue){
		m_Repositioner.i_CurrentValue = i_OldValue;
		m_Repositioner.m_IsReset = true;
		m_Repositioner.enabled = true;
	}

	public virtual void showList() {
		this.gameObject.SetActive (true);
	}

	public virtual void hideList() {
		this.gameObject.SetActive (false);
	}
}
