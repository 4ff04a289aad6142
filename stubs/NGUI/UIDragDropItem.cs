// Stand-in for the NGUI interface library: UIDragDropItem, an object the touch picks up, moves and drops onto another.
// This project's copy of the library also has the press hooks OnPressAction/OnReleaseAction and the
// flag mIsStop, which its subclass BattleIconDrag uses.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public float pressAndHoldDelay = 1f;

    protected Transform mTrans;
    protected bool mDragging;
    // Set by a subclass while its own follow-the-touch loop should keep running.
    protected bool mIsStop;

    UIDragScrollView mDragScrollView;

    protected virtual void Start()
    {
        mTrans = transform;
        mDragScrollView = NGUITools.Existing<UIDragScrollView>(gameObject);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed) OnPressAction();
        else OnReleaseAction();
    }

    // Called when the touch goes down on the item and when it lifts.
    protected virtual void OnPressAction() { }

    protected virtual void OnReleaseAction() { }

    protected virtual void OnDragStart()
    {
        if (!enabled || mDragging) return;
        if (mTrans == null) mTrans = transform;
        mDragging = true;
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!mDragging || !enabled) return;
        OnDragDropMove((Vector3)delta);
    }

    // The item is dropped onto whatever the touch is over when it ends.
    protected virtual void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    // While the item is carried, the scroll view under it must not scroll with the touch.
    protected virtual void OnDragDropStart()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = false;
    }

    protected virtual void OnDragDropMove(Vector3 delta)
    {
        mTrans.localPosition += delta;
    }

    // The item stays where the touch left it.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}
