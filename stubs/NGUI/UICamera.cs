// Stand-in for the NGUI interface library: UICamera, which turns the Player's touches (Tap, Drag, Type) into NGUI's messages and tells what a player sees (Describe).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    // The camera that handled the latest touch.
    public static Camera currentCamera;
    // The object under the touch while it is on the screen.
    public static GameObject hoveredObject;
    // Where the latest touch was, in screen pixels.
    public static Vector2 lastTouchPosition = new Vector2(0f, 0f);

    public LayerMask eventReceiverMask = -1;

    static Camera sOwnCamera;

    protected void OnEnable() { if (!list.Contains(this)) list.Add(this); }

    protected void OnDisable() { list.Remove(this); }

    // A touch reaches an active object whose collider is on. An object of the missing scene has no
    // collider; then a switched-off button stops the touch as its switched-off collider would.
    static bool Touchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider[] cols = go.GetComponents<Collider>();
        if (cols.Length > 0)
        {
            foreach (Collider c in cols) if (c.enabled) return true;
            return false;
        }
        UIButton[] buttons = go.GetComponents<UIButton>();
        if (buttons.Length == 0) return true;
        foreach (UIButton b in buttons) if (b.isEnabled) return true;
        return false;
    }

    static Camera FindCamera()
    {
        foreach (UICamera c in list)
        {
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
            Camera cam = c.GetComponent<Camera>();
            if (cam != null) return cam;
        }
        Camera any = FindObjectOfType<Camera>();
        if (any != null) return any;
        if (sOwnCamera == null)
        {
            GameObject go = new GameObject("UICamera (touch)");
            Object.DontDestroyOnLoad(go);
            sOwnCamera = go.AddComponent<Camera>();
        }
        return sOwnCamera;
    }

    static void BeginTouch(GameObject go)
    {
        currentCamera = FindCamera();
        hoveredObject = go;
        lastTouchPosition = ScreenPoint(go.transform.position);
    }

    // The screen point that the camera maps onto this world point (the inverse of ScreenToWorldPoint
    // on the screen's plane).
    static Vector2 ScreenPoint(Vector3 world)
    {
        Vector3 o = currentCamera.ScreenToWorldPoint(Vector3.zero);
        Vector3 ux = currentCamera.ScreenToWorldPoint(new Vector3(1f, 0f, 0f)) - o;
        Vector3 uy = currentCamera.ScreenToWorldPoint(new Vector3(0f, 1f, 0f)) - o;
        Vector3 d = world - o;
        float det = ux.x * uy.y - ux.y * uy.x;
        if (det == 0f) return new Vector2(0f, 0f);
        return new Vector2((d.x * uy.y - d.y * uy.x) / det, (ux.x * d.y - ux.y * d.x) / det);
    }

    static void Notify(GameObject go, string funcName, object arg)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
    }

    // The object that a touch on the aimed one lands on, as NGUI's raycast finds it: of the switched-on
    // box colliders under that point, the one drawn on top (the highest widget depth); a tie keeps the aimed object.
    public static GameObject Hit(GameObject aimed)
    {
        GameObject hit = aimed;
        foreach (GameObject root in Engine.RootObjects())
            if (root.activeInHierarchy) hit = Above(root.transform, aimed.transform.position, hit);
        return hit;
    }

    static GameObject Above(Transform t, Vector3 point, GameObject hit)
    {
        foreach (BoxCollider box in t.GetComponents<BoxCollider>())
        {
            Vector3 d = t.InverseTransformPoint(point) - box.center;
            if (box.enabled && Depth(t.gameObject) > Depth(hit) && Mathf.Abs(d.x) * 2f <= box.size.x && Mathf.Abs(d.y) * 2f <= box.size.y)
                hit = t.gameObject;
        }
        foreach (Transform c in t)
            if (c.gameObject.activeInHierarchy) hit = Above(c, point, hit);
        return hit;
    }

    static int Depth(GameObject go)
    {
        UIWidget w = NGUITools.Existing<UIWidget>(go);
        return w != null ? w.depth : 0;
    }

    // A finger touches the object and lifts: OnPress(true), OnPress(false), OnClick, on what the touch lands on.
    public static void Tap(GameObject go)
    {
        go = Hit(go);
        if (!Touchable(go)) return;
        BeginTouch(go);
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        hoveredObject = null;
    }

    // A finger touches from, moves onto to and lifts there; true when the drop landed on to.
    public static bool Drag(GameObject from, GameObject to)
    {
        if (!Touchable(from)) return false;
        BeginTouch(from);
        Notify(from, "OnPress", true);
        Notify(from, "OnDragStart", null);
        // The movement, in the local space of the dragged object's parent, that brings it onto the target.
        Vector3 delta = Vector3.zero;
        // a target the press did not show (an unlit cell) is not under the finger: the drop lands on nothing
        if (to != null && !to.activeInHierarchy) to = null;
        if (to != null)
        {
            Transform parent = from.transform.parent;
            delta = parent != null
                ? parent.InverseTransformPoint(to.transform.position) - parent.InverseTransformPoint(from.transform.position)
                : to.transform.position - from.transform.position;
            hoveredObject = to;
            lastTouchPosition = ScreenPoint(to.transform.position);
        }
        else hoveredObject = null;
        Notify(from, "OnDrag", (Vector2)delta);
        if (to != null) Notify(to, "OnDrop", from);
        Notify(from, "OnDragEnd", null);
        Notify(from, "OnPress", false);
        hoveredObject = null;
        return to != null;
    }

    // Types text into the input on the object and submits it. On a slider the text is a number
    // from 0 to 1: where the thumb is dragged to.
    public static void Type(GameObject input, string text)
    {
        if (!Touchable(input)) return;
        UIInput field = NGUITools.Existing<UIInput>(input);
        UISlider slider = NGUITools.Existing<UISlider>(input);
        float v;
        if (field == null && slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) slider.value = v;
        if (field == null) return;
        Tap(input);
        field.value = text;
        field.Submit();
    }

    // What a player sees on this one object: label text, sprite name, texture name, input value
    // and whether it is a button that takes a tap; null when it shows nothing.
    public static string Describe(GameObject go)
    {
        if (go == null) return null;
        List<string> parts = new List<string>();
        foreach (UILabel l in go.GetComponents<UILabel>())
            if (l.enabled && l.text.Length > 0) parts.Add(l.text);
        foreach (UISprite s in go.GetComponents<UISprite>())
            if (s.enabled && !string.IsNullOrEmpty(s.spriteName)) parts.Add(s.spriteName);
        foreach (UITexture t in go.GetComponents<UITexture>())
            if (t.enabled && t.mainTexture != null && !string.IsNullOrEmpty(t.mainTexture.name)) parts.Add(t.mainTexture.name);
        foreach (UIInput i in go.GetComponents<UIInput>())
            parts.Add(i.value);
        foreach (UISlider sl in go.GetComponents<UISlider>())
            if (!(sl is UIScrollBar)) parts.Add("[slider " + sl.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
        if (go.GetComponents<UIButton>().Length > 0)
            parts.Add(Touchable(go) ? "[button]" : "[button disabled]");
        return parts.Count == 0 ? null : string.Join(" ", parts);
    }
}
