// Stand-in for the NGUI interface library: UIGrid, UIWrapContent and UICenterOnChild (laying out and centring the children of an object).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public BetterList<Transform>.CompareFunc onCustomSort;

    protected void Start()
    {
        Reposition();
    }

    // Places the active children in one row (or column), in the chosen order.
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) children.Add(t);
        }
        switch (sorting)
        {
            case Sorting.Alphabetic: children.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); break;
            case Sorting.Custom: if (onCustomSort != null) children.Sort((a, b) => onCustomSort(a, b)); break;
        }
        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * i, 0f, z)
                : new Vector3(0f, -cellHeight * i, z);
        }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public bool cullContent = true;

    List<Transform> mChildren = new List<Transform>();

    bool Horizontal()
    {
        UIScrollView sv = NGUITools.ExistingInParents<UIScrollView>(gameObject);
        return sv == null || sv.movement != UIScrollView.Movement.Vertical;
    }

    protected void Start()
    {
        SortBasedOnScrollMovement();
    }

    void Collect()
    {
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
    }

    public void SortAlphabetically()
    {
        Collect();
        mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        ResetChildPositions();
    }

    public void SortBasedOnScrollMovement()
    {
        Collect();
        if (Horizontal()) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        ResetChildPositions();
    }

    // Children sit itemSize apart along the scroll direction, in their sorted order.
    void ResetChildPositions()
    {
        bool horizontal = Horizontal();
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
        }
    }

    // Moving items from one end of the row to the other only matters for what a screen shows; every
    // child is kept where ResetChildPositions put it.
    public void WrapContent() { }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    // A drag longer than this moves on to the next child even when the centred one is still nearest.
    public float nextPageThreshold;
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;
    UIScrollView mScrollView;

    // The scroll view above this object. Once a drag of it ends, the nearest child is centred.
    UIScrollView ScrollView()
    {
        UIScrollView sv = NGUITools.ExistingInParents<UIScrollView>(gameObject);
        if (sv != mScrollView)
        {
            if (mScrollView != null) mScrollView.onDragFinished -= Recenter;
            mScrollView = sv;
            if (sv != null) sv.onDragFinished += Recenter;
        }
        return sv;
    }

    protected void OnEnable() { ScrollView(); }

    protected void OnDisable()
    {
        if (mScrollView != null) mScrollView.onDragFinished -= Recenter;
        mScrollView = null;
    }

    public GameObject centeredObject { get { return mCenteredObject; } }

    // Centres the child nearest to the middle of the view.
    public void Recenter()
    {
        UIScrollView sv = ScrollView();
        if (sv == null || sv.panel == null) return;
        Vector3 center = PanelCenter(sv.panel);
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = Vector3.Distance(t.position, center);
            if (d < min) { min = d; closest = t; }
        }
        float drag = sv.canMoveHorizontally ? sv.mDragTotal.x : sv.mDragTotal.y;
        if (nextPageThreshold > 0f && closest != null && mCenteredObject == closest.gameObject
            && Mathf.Abs(drag) > nextPageThreshold)
        {
            // The children in the order a drag passes them: left to right, or top to bottom.
            List<Transform> order = new List<Transform>();
            for (int i = 0; i < transform.childCount; ++i)
                if (transform.GetChild(i).gameObject.activeInHierarchy) order.Add(transform.GetChild(i));
            if (sv.canMoveHorizontally) order.Sort((a, b) => a.position.x.CompareTo(b.position.x));
            else order.Sort((a, b) => b.position.y.CompareTo(a.position.y));
            int next = order.IndexOf(closest) + (sv.canMoveHorizontally ? (drag < 0f ? 1 : -1) : (drag > 0f ? 1 : -1));
            if (next >= 0 && next < order.Count) closest = order[next];
        }
        sv.mDragTotal = Vector3.zero;
        CenterOn(sv, closest, center);
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = ScrollView();
        if (sv == null || sv.panel == null) return;
        CenterOn(sv, target, PanelCenter(sv.panel));
    }

    static Vector3 PanelCenter(UIPanel panel)
    {
        Vector3[] c = panel.worldCorners;
        return Vector3.Lerp(c[0], c[2], 0.5f);
    }

    void CenterOn(UIScrollView sv, Transform target, Vector3 center)
    {
        if (target == null) return;
        mCenteredObject = target.gameObject;
        Transform panelTrans = sv.panel.transform;
        Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(center);
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(sv.panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
