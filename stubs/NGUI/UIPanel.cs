// Stand-in for the NGUI interface library: UIPanel (depth, alpha, clipping region), UIDrawCall.Clipping, UIRoot and UIAnchor.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

    float mAlpha = 1f;
    Vector2 mClipOffset = new Vector2(0f, 0f);
    // Centre and size of the clipping region, in the panel's local space.
    float mClipX, mClipY;
    float mClipWidth = 300f, mClipHeight = 200f;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // The region is width by height, centred on x, y.
    public void SetRect(float x, float y, float width, float height)
    {
        mClipX = x;
        mClipY = y;
        mClipWidth = width;
        mClipHeight = height;
    }

    // The visible area: the clipping region, or the whole screen when the panel does not clip.
    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(mClipWidth, mClipHeight);
        return new Vector2(Screen.width, Screen.height);
    }

    // The view in the panel's local space.
    internal NGUIArea LocalView()
    {
        Vector2 size = GetViewSize();
        float cx = mClipOffset.x, cy = mClipOffset.y;
        if (clipping != UIDrawCall.Clipping.None) { cx += mClipX; cy += mClipY; }
        return new NGUIArea(cx - size.x * 0.5f, cy - size.y * 0.5f, cx + size.x * 0.5f, cy + size.y * 0.5f);
    }

    public override Vector3[] worldCorners { get { return LocalView().WorldCorners(transform); } }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, SoftClip }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}

public class UIAnchor : MonoBehaviour
{
    // None means the screen, so a property: the engine fills no blank object in for it.
    public GameObject container { get; set; }
    public Vector2 pixelOffset = new Vector2(0f, 0f);
}
