/*
 * An LWF renderer factory that draws like the base DrawMeshRenderer factory, except that each LWF
 * text gets a TextRendererEx from this override rather than from the base factory.
 */
using UnityEngine;

namespace calvonor.lwfEx
{
	public class DrawMeshRendererFactoryEx : LWF.DrawMeshRenderer.Factory {
		/// <summary>
		/// Every argument goes to the base factory unchanged.
		/// </summary>
		public DrawMeshRendererFactoryEx(LWF.Data d, GameObject gObj, float zOff = 0, float zR = 1, int rQOff = 0, bool uAC = false, Camera cam = null, string texturePrfx = "", string fontPrfx = "", System.Func<string,Texture2D> textureLdr = null, System.Action<Texture2D> textureUnldr = null) : base(d, gObj, zOff, zR, rQOff, uAC, cam, texturePrfx, fontPrfx, textureLdr, textureUnldr)
		{
		}
		
		public override LWF.TextRenderer ConstructText(LWF.LWF lwf, int objectId, LWF.Text text)
		{
			// 拡張Textを読み込む
			return new TextRendererEx(lwf, objectId, text);
		}
	}
}
