/*
 * Sets up the vertical information scroll list. Awake finds the item template, adds a grid set up
 * with 200, scroll anchoring and a scroll bar, raises the panel depths, and then builds the list.
 */
using UnityEngine;

//
//　お知らせリスト
//
[RequireComponent(typeof(ScrollViewRepositioner))]
public class TitleInformationList : VerticalListController{
	private ScrollBarController m_ScrollBarController;
	protected override void Awake()
	{
		m_ListObj = transform.FindChild ("InformationListItem").gameObject;
		
		gameObject.AddComponent<AddUIGrid>().setUpVertical(200);
		base.Awake();
		gameObject.AddComponent<ScrollViewAnchorSetter>();
		m_ScrollBarController = gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();
		// Adds a new panel on the parent with its depth raised by 3, and raises this object's own
		// panel depth by 2.
		transform.parent.gameObject.AddComponent<UIPanel>().depth += 3;
		gameObject.GetComponent<UIPanel>().depth += 2;
		UIPanel panel = GetComponent<UIPanel>();
		panel.bottomAnchor.absolute = -120;
		panel.topAnchor.absolute = 15;
		createList();

		resetPosition();
	}

	public override void createList(){
	}
	
	public void showInfoList(){
		createList();
		resetPosition();

	}
}
