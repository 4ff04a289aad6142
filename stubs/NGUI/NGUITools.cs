// Stand-in for the NGUI interface library: NGUITools and NGUIMath, the helpers the project calls.
using UnityEngine;

public static class NGUITools
{
    // The component of type T on the object or its nearest parent. On a blank placeholder object,
    // where nothing is found, GetComponent answers as the engine stand-in does for such objects.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T comp = ExistingInParents<T>(go);
        return comp != null ? comp : go.GetComponent<T>();
    }

    // The stand-ins' own lookup (this library's and the Player's): a component the object really
    // holds, never a blank one made on asking.
    public static T Existing<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    // The nearest component of type T that the object or one of its parents really holds.
    internal static T ExistingInParents<T>(GameObject go) where T : class
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = Existing<T>(t.gameObject);
            if (comp != null) return comp;
        }
        return null;
    }
}

// A rectangle in some local space, by its edges.
internal struct NGUIArea
{
    public float xMin, yMin, xMax, yMax;

    public NGUIArea(float xMin, float yMin, float xMax, float yMax)
    {
        this.xMin = xMin; this.yMin = yMin; this.xMax = xMax; this.yMax = yMax;
    }

    // Bottom-left, top-left, top-right, bottom-right, through t into world space.
    public Vector3[] WorldCorners(Transform t)
    {
        return new Vector3[] {
            t.TransformPoint(new Vector3(xMin, yMin, 0f)), t.TransformPoint(new Vector3(xMin, yMax, 0f)),
            t.TransformPoint(new Vector3(xMax, yMax, 0f)), t.TransformPoint(new Vector3(xMax, yMin, 0f)) };
    }
}

public static class NGUIMath
{
    // The box around every widget under content, in the local space of relativeTo.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(corner);
                if (!any) { min = p; max = p; any = true; continue; }
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
