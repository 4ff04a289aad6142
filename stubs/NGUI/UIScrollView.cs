// Stand-in for the NGUI interface library: UIScrollView, UIDragScrollView and SpringPanel (a panel that moves its content within its view).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public enum DragEffect { None, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public bool smoothDragStart = true;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    // Optional, so a property: the engine fills no blank scroll bar in.
    public UIProgressBar verticalScrollBar { get; set; }

    public OnDragNotification onDragFinished;

    UIPanel mPanel;
    bool mPressed;
    bool mDragged;
    // How far the content moved during the latest drag.
    internal Vector3 mDragTotal = Vector3.zero;

    public UIPanel panel
    {
        get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
    }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    // Moves the content by relative; the panel's clipping moves the other way, so the view stays
    // where it is on the screen.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    // A touch on the view (or on an item that forwards it, UIDragScrollView) goes down or lifts.
    // Lifting after a drag brings the content back inside the view and tells onDragFinished.
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mPressed = true;
            mDragged = false;
            mDragTotal = Vector3.zero;
            return;
        }
        mPressed = false;
        if (!mDragged) return;
        mDragged = false;
        if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
        if (onDragFinished != null) onDragFinished();
    }

    // The touch moves by delta: the content follows it along the directions the view scrolls.
    public void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        mDragged = true;
        Vector3 d = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        mDragTotal += d;
        MoveRelative(d);
    }

    // Brings the content back inside the view; true if it had to move.
    public bool RestrictWithinBounds(bool instant)
    {
        if (!ContentAndView(out NGUIArea content, out NGUIArea view)) return false;
        Vector3 offset = new Vector3(
            canMoveHorizontally ? Constrain(content.xMin, content.xMax, view.xMin, view.xMax) : 0f,
            canMoveVertically ? Constrain(content.yMin, content.yMax, view.yMin, view.yMax) : 0f, 0f);
        if (offset.x == 0f && offset.y == 0f) return false;
        if (instant || dragEffect != DragEffect.MomentumAndSpring) MoveRelative(offset);
        else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        return true;
    }

    // The content's edge as far in as the view allows: a content larger than the view covers it,
    // a smaller one stays inside it.
    static float Constrain(float cMin, float cMax, float vMin, float vMax)
    {
        bool larger = cMax - cMin > vMax - vMin;
        if (larger ? cMin > vMin : cMin < vMin) return vMin - cMin;
        if (larger ? cMax < vMax : cMax > vMax) return vMax - cMax;
        return 0f;
    }

    // The content's bounds and the view, both in the panel's local space; false when the panel
    // does not clip (nothing to scroll within) or holds no widgets.
    bool ContentAndView(out NGUIArea content, out NGUIArea view)
    {
        content = view = new NGUIArea();
        UIPanel p = panel;
        if (p == null || p.clipping == UIDrawCall.Clipping.None) return false;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
        Vector3 c = b.center, s = b.size;
        if (s.x == 0f && s.y == 0f) return false;
        content = new NGUIArea(c.x - s.x * 0.5f, c.y - s.y * 0.5f, c.x + s.x * 0.5f, c.y + s.y * 0.5f);
        view = p.LocalView();
        return true;
    }

    // x = 0 shows the left edge of the content, 1 its right edge; y = 0 its top, 1 its bottom.
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (!ContentAndView(out NGUIArea content, out NGUIArea view)) return;
        float dx = 0f, dy = 0f;
        if (canMoveHorizontally)
        {
            float extra = Mathf.Max(0f, (content.xMax - content.xMin) - (view.xMax - view.xMin));
            dx = (view.xMin - x * extra) - content.xMin;
        }
        if (canMoveVertically)
        {
            float extra = Mathf.Max(0f, (content.yMax - content.yMin) - (view.yMax - view.yMin));
            dy = (view.yMax + y * extra) - content.yMax;
        }
        if (dx != 0f || dy != 0f) MoveRelative(new Vector3(dx, dy, 0f));
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, true);
    }

    // Nothing is drawn, so there is no scroll bar to redraw or position to refresh.
    public void UpdatePosition() { }

    public void UpdateScrollbars() { }

    public void UpdateScrollbars(bool recalculateBounds) { }
}

public class UIDragScrollView : MonoBehaviour
{
    // When none is set, the nearest scroll view above; a property, so the engine fills no blank one in.
    public UIScrollView scrollView { get; set; }

    // The scroll view this item belongs to: the one set, else the nearest one above it.
    UIScrollView Target()
    {
        return scrollView != null ? scrollView : NGUITools.ExistingInParents<UIScrollView>(gameObject);
    }

    protected void OnPress(bool pressed)
    {
        UIScrollView sv = Target();
        if (enabled && sv != null && sv.enabled) sv.Press(pressed);
    }

    protected void OnDrag(Vector2 delta)
    {
        UIScrollView sv = Target();
        if (enabled && sv != null && sv.enabled) sv.Drag(delta);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    // The spring settles on the next frame: the panel arrives at the target, its clipping moves the
    // other way, and onFinished runs.
    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 offset = target - before;
        transform.localPosition = target;
        UIPanel p = NGUITools.Existing<UIPanel>(gameObject);
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - offset.x, p.clipOffset.y - offset.y);
        enabled = false;
        if (onFinished != null) onFinished();
    }
}
