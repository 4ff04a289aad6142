// Stand-in for the NGUI interface library: UIWidget, UIBasicSprite, UISprite, UITexture, UILabel and UIAtlas.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public Pivot pivot = Pivot.Center;
    public int depth;
    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
    public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (autoResizeBoxCollider)
        {
            BoxCollider box = NGUITools.Existing<BoxCollider>(gameObject);
            if (box != null) box.size = new Vector3(w, h, box.size.z);
        }
    }

    // The rectangle in world space, placed around the transform by the pivot.
    public override Vector3[] worldCorners
    {
        get
        {
            int p = (int)pivot;
            float x0 = -(p % 3) * 0.5f * mWidth;
            float y0 = -(1f - (p / 3) * 0.5f) * mHeight;
            return new NGUIArea(x0, y0, x0 + mWidth, y0 + mHeight).WorldCorners(transform);
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced }

    public Type type = Type.Simple;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    // Given by the code that shows a picture, so properties: the engine fills no blank ones in.
    public Texture mainTexture { get; set; }
    public Material material { get; set; }
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeHeight }

    string mText = "";

    public Overflow overflowMethod = Overflow.ShrinkContent;
    public int fontSize = 16;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    // The size the text takes when printed: no font is loaded, so each character counts one
    // font size wide and each line one font size high.
    public Vector2 printedSize
    {
        get
        {
            if (mText.Length == 0) return new Vector2(0f, 0f);
            string[] lines = mText.Split('\n');
            int longest = 0;
            foreach (string l in lines) if (l.Length > longest) longest = l.Length;
            return new Vector2(longest * fontSize, lines.Length * fontSize);
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    // Set only where one atlas stands for another, so a property: the engine fills no blank object in for it.
    public UIAtlas replacement { get; set; }
    public Material spriteMaterial;
    public Texture texture;
}
