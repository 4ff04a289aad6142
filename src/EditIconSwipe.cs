/*
 * Lets a deck-edit thumbnail be dragged onto another thumbnail in the same deck so the two slots
 * swap. On drag start it records the icon root's position, raises its draw depth, snaps it under
 * the pointer and starts a highlight effect. While dragging, Update moves the highlight to
 * whichever other icon is hovered. On release it lowers the depth and stops the effect. It then
 * either restores the old local position or, for an "Empty" or "CharaThumb" target, tweens both
 * icons into each other's places. It also swaps the edit-card array entries, the server deck's
 * unique IDs and leader, and the roots' numeric names.
 */
using UnityEngine;

public class EditIconSwipe : UIDragDropItem
{
	private GameObject m_RootObj;
	public EditCardHighlightEffect m_HighlightEffect;
	private ThumbDepthController m_DepthController;
	private SpringPanel m_SpringPanel;
	
	/// <summary>
	/// Added to the depth on drag start and subtracted on release, so each upDepth must be followed
	/// by resetDepth to keep the depth balanced.
	/// </summary>
	private readonly int ADD_DEPTH_VALUE = 300;
	
	private EditDeckLeaderChanger m_LeaderChanger;
	
	private bool 		m_IsSwipe;
	
	private bool 		m_IsAnimation;
	
	
	private GameObject 	m_IconRoot;
	/// <summary>
	/// The thumb root.
	/// </summary>
	public GameObject iconRoot
	{
		get{ return m_IconRoot; }
	}
	
	private GameObject 	m_TargetObj;
	
	private Vector3 	m_OldLocalPos;
	private Vector3 	m_OldPos;
	
	private CommonSEPlayer	m_SEPlayer;
	
	void Awake ()
	{
		// Relies on a fixed hierarchy: the depth controller is two parents up, the icon root four
		// parents up, and the leader changer sits on the icon root's parent.
		var fitIconRoot = transform.parent.parent.gameObject;
		m_IconRoot = fitIconRoot.transform.parent.parent.gameObject;
		m_SpringPanel = GameObject.Find("Root").transform.parent.GetComponent<SpringPanel>();;
		m_DepthController = transform.parent.parent.GetComponent<ThumbDepthController>();;
		m_LeaderChanger = iconRoot.transform.parent.GetComponent<EditDeckLeaderChanger>();
		m_HighlightEffect = GameObject.Find("EditCardHighlightEffect").GetComponent<EditCardHighlightEffect>();
		m_RootObj = GameObject.Find("Chara");
		
		var col = gameObject.GetComponent<BoxCollider>();
		col.size = new Vector3(165.0f, 165.0f, 1.0f);
		
		m_SEPlayer = CommonSEPlayer.findComponent();
	}
	
	protected override void OnDragDropStart()
	{
		// Placeholder slots named "Empty" cannot be dragged, and no new drag starts while a swap
		// tween from playAnimation is still running.
		if( name == "Empty" ) {
			return;
		}
		
		if( m_IsAnimation ) {
			return;
		}
		
		if(!enabled) {
			return;
		}
		
		m_TargetObj = gameObject;
		
		// Positions are stored before moveToTouchPos moves the root, because restorePos and
		// changeAnimation both need the pre-drag slot position.
		memoryOldPos();
		
		upDepth();
		
		base.OnDragDropStart();
		
		moveToTouchPos();
			
		m_HighlightEffect.playEffect("start");
		
		moveEffect(true);
		
		m_IsSwipe = true;
	}
	
	void Update()
	{
		if(!m_IsSwipe) {
			return;
		}
		
		var go = UICamera.hoveredObject;

		if( go == null ) {
			return;
		}

		var editIconSwipe = go.GetComponent<EditIconSwipe>();
		if( editIconSwipe != null ) {
			// Hovering over this icon (matched by icon root name) keeps the current target.
			// Hovering over another icon makes it the target and moves the highlight there.
			// Hovering over anything else sends the highlight back to the start position.
			if( editIconSwipe.iconRoot.name == iconRoot.name ) {
				return;
			}
			
			m_TargetObj = go;
			
			moveEffect( false );
		}
		else {
			moveEffect(true);
		}
	}

	protected override void OnDragDropMove (Vector3 delta)
	{
		// Moves the whole icon root rather than this object, so the entire thumbnail follows the
		// pointer.
		iconRoot.transform.localPosition += delta;
	}
	
	protected override void OnDragDropRelease(GameObject i_Target)
	{
		m_SpringPanel.enabled = false;
		
		// Runs before any early return, so depth and highlight are restored whether or not the
		// drop is accepted.
		reset();
		
		base.OnDragDropRelease(i_Target);
		
		if( i_Target == null ) {
			restorePos();
			return;
		}
		
		var editIconSwipe = i_Target.GetComponent<EditIconSwipe>();
		
		if( editIconSwipe == null ) {
			restorePos();
			return;
		}
		
		if( editIconSwipe.iconRoot.name == iconRoot.name ) {
			restorePos();
			return;
		}
		
		var fromObj = editIconSwipe.iconRoot;
		
		if(i_Target.name == "Empty" || i_Target.name == "CharaThumb") {
			changeAnimation(editIconSwipe);
			
			
			// Icon root names are slot indices. Dragging root "02" onto root "05" gives 2 and 5.
			// Both arrays are swapped, and the roots are renamed "05" and "02" so the names match
			// their new slots.
			var oldCardNumber = int.Parse (iconRoot.gameObject.name);
			
			var changeCardNumber = int.Parse (fromObj.gameObject.name);
		
			changeEditCard (fromObj, oldCardNumber, changeCardNumber);
		
			changeDeckChara (oldCardNumber, changeCardNumber);

			iconRoot.gameObject.name = changeCardNumber.ToString("00");
			fromObj.name = oldCardNumber.ToString("00");

			m_SEPlayer.playSwipe();
		}
	}
	
	private void changeDeckChara( int i_OldNumber, int i_ChangeNumber )
	{
		// The deck index comes from the name of the icon root's parent, which must parse as an
		// integer.
		int deckIndex = int.Parse(iconRoot.transform.parent.name);
		
		var dd = calvonor.SingletonMono<ServerData>.instance.userDeckData.deckList[deckIndex];
		
		// The leader follows its card. If the leader was slot 2 it becomes 5, if it was 5 it
		// becomes 2, and any other leader is left as is.
		if( dd.deckLeader == i_OldNumber ) {
			dd.deckLeader = i_ChangeNumber;
		}
		else if( dd.deckLeader == i_ChangeNumber ) {
			dd.deckLeader = i_OldNumber;
		}
		
		m_LeaderChanger.leaderSet();
		
		
		// Swaps the two unique IDs in the server-side deck data so it matches the swapped
		// edit-card array.
		var tmp = dd.uniqueId[i_OldNumber];
		dd.uniqueId[i_OldNumber] = dd.uniqueId[i_ChangeNumber];
		dd.uniqueId[i_ChangeNumber] = tmp;
		
	}
	
	private void changeEditCard( GameObject i_Target, int i_OldNumber, int i_ChangeNumber )
	{
		// The array lives on the EditDeckItem that is the target root's parent. Both numbers index
		// into it.
		var deckItem = i_Target.transform.parent.GetComponent<EditDeckItem>();
		var editCardItem = deckItem.m_EditCardArray[i_OldNumber];

		deckItem.m_EditCardArray[i_OldNumber] = deckItem.m_EditCardArray[i_ChangeNumber];
		deckItem.m_EditCardArray[i_ChangeNumber] = editCardItem;
	}
	
	private void moveEffect(bool isMine)
	{
		var targetWorldPos = Vector3.zero;
		
		if( isMine ) {
			// Converts the drag-start world position into the "Chara" object's local space, which
			// is the space the highlight is positioned in. With isMine false, the target icon's
			// root position is used instead.
			targetWorldPos = m_RootObj.transform.InverseTransformPoint(m_OldPos);
			
			m_HighlightEffect.repositionMoveToLwf(targetWorldPos.x, targetWorldPos.y);

			return;
		}
		
		var editIconSwipe = m_TargetObj.GetComponent<EditIconSwipe>();
		targetWorldPos = m_RootObj.transform.InverseTransformPoint(editIconSwipe.iconRoot.transform.position);
			
		m_HighlightEffect.repositionMoveToLwf(targetWorldPos.x, targetWorldPos.y);
	}
		
	private void reset()
	{
		resetDepth();
		m_IsSwipe = false;
		m_HighlightEffect.stopEffect();
	}
	
	private void memoryOldPos()
	{
		m_OldPos = iconRoot.transform.position;
		m_OldLocalPos = iconRoot.transform.localPosition;
	}
	
	private void restorePos()
	{
		iconRoot.transform.localPosition = m_OldLocalPos;
	}
	
	private void upDepth()
	{
		m_DepthController.addDepth( ADD_DEPTH_VALUE );
		deckListRoot.depth = ADD_DEPTH_VALUE;
	}
	
	private void resetDepth()
	{	
		m_DepthController.addDepth( -ADD_DEPTH_VALUE );
		deckListRoot.depth -= ADD_DEPTH_VALUE;
	}
	
	private UIPanel deckListRoot{
		// The deck list panel is three parents above the icon root.
		get{ return iconRoot.transform.parent.parent.parent.GetComponent<UIPanel>();}
	}
	
	/// <summary>
	/// Plays the animation.
	/// </summary>
	public void playAnimation( Vector3 i_From, float i_Duration = 0.2f )
	{
		// The flag blocks OnDragDropStart until the tween ends. The optional callback runs before
		// the flag is cleared.
		m_IsAnimation = true;
		var tween = TweenPosition.Begin(iconRoot, i_Duration, i_From);
		tween.SetOnFinished(
			delegate()
			{
				if( endAnimCallBack != null ) {
					endAnimCallBack();
				}
				m_IsAnimation = false;
			}
		);
	}
	
	public System.Action endAnimCallBack;
	
	/// <summary>
	/// Changes the animation.
	/// </summary>
	private void changeAnimation( EditIconSwipe i_Target )
	{
		// The tween duration is scaled by how far is left to go. fromSpace is the distance from
		// the original slot to the target, and toSpace is the distance from where the icon was
		// dropped. For example, dropped halfway (toSpace 100, fromSpace 200), the dragged icon
		// takes 0.1 s. The target always takes 0.2 s back to the original slot.
		float fromSpace = Vector3.Distance(m_OldLocalPos, i_Target.iconRoot.transform.localPosition);
		float toSpace = Vector3.Distance(m_IconRoot.transform.localPosition, i_Target.iconRoot.transform.localPosition);
		float ratio = 0.2f * (toSpace / fromSpace);
		
		playAnimation( i_Target.iconRoot.transform.localPosition, ratio );
		
		i_Target.playAnimation( m_OldLocalPos, 0.2f );
	}
	
	private void moveToTouchPos()
	{
		// The world point is built from x and y only, so the icon root's world z becomes 0.
		var worldPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
			
		iconRoot.transform.position = new Vector3(worldPos.x , worldPos.y);
	}
}
