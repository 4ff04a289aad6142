/*
 * Builds the scrolling list of notices from ServerData and sorts it newest first. Awake hides the
 * item template, sets the grid spacing from the item height, adds panels and a scroll bar
 * controller, and resets the layout. createList reuses a row named after each notice's uniqueId or
 * clones the template, then re-anchors the scroll bar. showInfoList builds the rows, installs the
 * descending sort and repositions them.
 */
using UnityEngine;

[RequireComponent(typeof(ScrollViewRepositioner))]
public class HomeInformationList : VerticalListController
{
	ScrollBarController m_ScrollBarController;
	readonly int OFFSET_Y = 5;
	protected override void Awake ()
	{
		m_ListObj = transform.FindChild("Items/Item/InformationListItem").gameObject;
		m_ListObj.SetActive(false);
		transform.FindChild("Items").gameObject.SetActive(false);
		transform.FindChild("ScrollBars").gameObject.SetActive(false);


		int hight = m_ListObj.transform.FindChild("ListItemBg").GetComponent<UISprite>().height;
		// Row spacing is the item background height plus 5. For example, a height of 120 gives
		// 125.
		gameObject.AddComponent<AddUIGrid>().setUpVertical(hight + OFFSET_Y);

		base.Awake ();

		gameObject.AddComponent<ScrollViewAnchorSetter>();
		transform.parent.gameObject.AddComponent<UIPanel>().depth += 3;
		gameObject.GetComponent<UIPanel>().depth += 2;
		m_ScrollBarController = gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();
		resetPosition();
	}
	public override void createList ()
	{
		// The component is added to the template once, so every clone already carries it.
		if(m_ListObj.GetComponent<HomeInfoListObj>() == null)
		{
			m_ListObj.AddComponent<HomeInfoListObj>();
		}
		NoticeHolder data = ServerData.instance.noticeData;
		foreach(NoticeData elem in data.infoData)
		{
			Transform t = transform.FindChild(elem.uniqueId);
			
			if(t)
			{
				t.GetComponent<HomeInfoListObj>().setUp(elem);
			}
			else
			{
				GameObject obj = Instantiate(m_ListObj) as GameObject;
				obj.name = elem.uniqueId;
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
				// Clones of the inactive template start inactive. Activating the clone first lets
				// HomeInfoListObj.Awake find its labels before setUp uses them.
				obj.SetActive(true);
				obj.GetComponent<HomeInfoListObj>().setUp(elem);
			}
			
		}
		m_ScrollBarController.setAnchor();
	}
	public void showInfoList()
	{
		createList();
		m_Repositioner.setCustomSort(sortAtDesc);
		resetPosition();
	}
	/// <summary>
	/// Inactive rows and rows without HomeInfoListObj sort last. Otherwise the later receiveAt
	/// comes first: a newer a makes CompareTo return 1, which is negated to -1, so a goes ahead of
	/// b. Ties are ordered by the larger entityId first.
	/// </summary>
	int sortAtDesc(Transform a, Transform b)
	{
		int up=-1,under=1;		
		HomeInfoListObj atools = a.GetComponent<HomeInfoListObj>();
		HomeInfoListObj btools = b.GetComponent<HomeInfoListObj>();
		if (!a.gameObject.activeSelf) return under;
		else if (!b.gameObject.activeSelf) return up;
		else if(atools == null) return under;
		else if(btools == null) return up;
		else if(atools.receiveAt.CompareTo(btools.receiveAt) != 0)
			return -1 * atools.receiveAt.CompareTo(btools.receiveAt);
		return -1 * atools.noticeData.entityId.CompareTo(btools.noticeData.entityId);
	}
}
