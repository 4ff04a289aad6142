// Stand-in for the LWF animation runtime: the renderer factories and the text renderer (they draw nothing).
using System;
using UnityEngine;

namespace LWF
{
	/// <summary>Base of the renderers of text objects; this one draws nothing.</summary>
	public class TextRenderer
	{
		protected LWF m_lwf;

		public TextRenderer(LWF lwf)
		{
			m_lwf = lwf;
		}

		public virtual void SetText(string text)
		{
		}

		public virtual void Render(Matrix matrix, ColorTransform colorTransform, int renderingIndex, int renderingCount, bool visible)
		{
		}

		public virtual void Destruct()
		{
		}
	}
}

namespace LWF.UnityRenderer
{
	/// <summary>Base renderer factory: what a renderer needs to draw an LWF on a GameObject.</summary>
	public class Factory
	{
		public Factory(global::LWF.Data d, GameObject gObj, float zOff, float zR, int rQOff, bool uAC, Camera cam, string texturePrfx, string fontPrfx, Func<string, Texture2D> textureLdr, Action<Texture2D> textureUnldr)
		{
			gameObject = gObj;
		}

		public GameObject gameObject { get; private set; }

		public virtual global::LWF.TextRenderer ConstructText(global::LWF.LWF lwf, int objectId, global::LWF.Text text)
		{
			return new global::LWF.TextRenderer(lwf);
		}

		/// <summary>
		/// The LWF matrix as a Unity matrix, scaled by scale, at depth z; LWF's y axis points down,
		/// Unity's up.
		/// </summary>
		public void ConvertMatrix(ref Matrix4x4 m, global::LWF.Matrix src, float scale, float z, float height)
		{
			m = Matrix4x4.identity;
			m.m00 = src.scaleX * scale;
			m.m11 = src.scaleY * scale;
			m.m03 = src.translateX * scale;
			m.m13 = (height - src.translateY) * scale;
			m.m23 = z;
		}

		public static void MultiplyMatrix(ref Matrix4x4 m, Matrix4x4 lhs, Matrix4x4 rhs)
		{
			m = lhs * rhs;
		}
	}

	/// <summary>What a text renderer needs: its factory, parent object, colour and font parameters.</summary>
	public class TextContext
	{
		public TextContext(Factory f, GameObject p, global::LWF.Data d, int objectId)
		{
			factory = f;
			parent = p;
			systemFontRendererParameter = new ISystemFontRenderer.Parameter();
			color = Color.white;
		}

		public Factory factory { get; private set; }
		public GameObject parent { get; private set; }
		public ISystemFontRenderer.Parameter systemFontRendererParameter { get; private set; }
		public Color color { get; private set; }
	}

	/// <summary>A renderer of text in a system font, and its layout parameters.</summary>
	public interface ISystemFontRenderer
	{
		public enum Align { LEFT, CENTER, RIGHT }

		public enum VerticalAlign { TOP, MIDDLE, BOTTOM }

		public class Parameter
		{
			public float mSize;
			public float mWidth;
			public float mLineSpacing;
			public Align mAlign;
			public VerticalAlign mVerticalAlign;
		}
	}
}

namespace LWF.CombinedMeshRenderer
{
	/// <summary>Factory of renderers that draw one texture as one combined mesh.</summary>
	public class Factory : global::LWF.UnityRenderer.Factory
	{
		public Factory(global::LWF.Data d, GameObject gObj, float zOff, float zR, int rQOff, bool uAC, Camera cam, string texturePrfx, string fontPrfx, Func<string, Texture2D> textureLdr, Action<Texture2D> textureUnldr)
			: base(d, gObj, zOff, zR, rQOff, uAC, cam, texturePrfx, fontPrfx, textureLdr, textureUnldr)
		{
		}
	}
}

namespace LWF.DrawMeshRenderer
{
	/// <summary>Factory of renderers that draw each object with its own mesh.</summary>
	public class Factory : global::LWF.UnityRenderer.Factory
	{
		public Factory(global::LWF.Data d, GameObject gObj, float zOff, float zR, int rQOff, bool uAC, Camera cam, string texturePrfx, string fontPrfx, Func<string, Texture2D> textureLdr, Action<Texture2D> textureUnldr)
			: base(d, gObj, zOff, zR, rQOff, uAC, cam, texturePrfx, fontPrfx, textureLdr, textureUnldr)
		{
		}
	}
}
