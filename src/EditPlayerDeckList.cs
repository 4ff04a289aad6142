/*
 * On wake, adds a UIScrollView to this object and builds a child named "Root" with wrap-content,
 * centering and deck-list controller components. EditIconSwipe later finds that "Root" by name to
 * reach the scroll view's SpringPanel.
 */
using UnityEngine;

public class EditPlayerDeckList : MonoBehaviour 
{
	void Awake()
	{
		var obj = gameObject;
		
		var scrollView = obj.AddComponent<UIScrollView>();
		createRoot();
	}
		
	void createRoot()
	{
		var root = new GameObject("Root");
		var player = root;
		
		player.transform.parent = transform;
		player.transform.localScale = Vector3.one;
		var bgWidth = GameObject.Find("MemberSettingBgFrame").GetComponent<UISprite>().width;
		player.transform.localPosition = new Vector3(-7.0f, 160.0f);
		player.layer = gameObject.layer;
		var wrapContent = player.AddComponent<UIWrapContent>();
		// Item spacing is 1.35 times the background frame width. A width of 400 gives 540,
		// truncated to int.
		wrapContent.itemSize = (int)(bgWidth * 1.35f);
		
		player.AddComponent<CenterOnTarget>();
		var centerOnChild = player.AddComponent<UICenterOnChild>();
		centerOnChild.nextPageThreshold = 200.0f;
		
		player.AddComponent<EditDeckListController>();
	}
}
