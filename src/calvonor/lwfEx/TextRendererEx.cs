/*
 * Draws an LWF text object with a Unity TextMesh that is created from a prefab whose path is set
 * in LWFConfig. The constructor builds the text context, creates the GameObject under the
 * context's parent, and sets anchor, alignment, size and line spacing from the system-font
 * parameters. SetText wraps the string in a colour tag and passes it to a TextShape, which breaks
 * it into lines. Render then runs that layout and places the object from the LWF matrix, and
 * Destruct removes the GameObject.
 */
using UnityEngine;

/** Text描画設定クラスの拡張
             */
namespace calvonor.lwfEx
{
    public class TextRendererEx : LWF.TextRenderer
    {
        public TextRendererEx(LWF.LWF lwf, int objectId, LWF.Text text) : base (lwf)
        {
            // LWFConfig comes from a singleton; its textObjectPath names the Resources prefab
            // loaded below, which must carry a TextMesh component.
            m_LwfConfig = SingletonMono<LWFConfig>.instance;

            // The LWF instance's renderer factory is used as the Unity renderer factory to build
            // the text context for this object id.
            var factory = lwf.rendererFactory as LWF.UnityRenderer.Factory;
            m_Context = new LWF.UnityRenderer.TextContext(factory, factory.gameObject, lwf.data, objectId);
            m_Matrix = new Matrix4x4();
            m_RenderMatrix = new Matrix4x4();
            if (m_Context == null) { return; }

            m_FontParam = m_Context.systemFontRendererParameter;
            
            //テキスト生成
            m_GameObject = GameObject.Instantiate(Resources.Load(m_LwfConfig.textObjectPath)) as GameObject;
            m_GameObject.name = text.name;
            m_GameObject.transform.parent = m_Context.parent.transform;
            m_GameObject.layer = m_Context.parent.layer;
            m_GameObject.SetActive(false);
            
            // The context colour becomes a hex colour tag, and every string given to SetText is
            // placed between this tag and the closing tag, so TextShape must keep these tags
            // unbroken.
            m_RichTextStart = "<color=#" + StringUtil.toHexString(m_Context.color) + ">";
            m_RichTextEnd = "</color>";
            m_TextMesh = m_GameObject.GetComponent<TextMesh>();

            //基礎設定
            m_TextMesh.characterSize = calcCharacterSize();
            m_TextMesh.lineSpacing = m_FontParam.mLineSpacing;
            // The anchor combines vertical and horizontal alignment; see calcTextAnchor.
            m_TextMesh.anchor = calcTextAnchor();

            // RIGHT and LEFT map directly; any other alignment value, including CENTER, centres
            // the lines.
            m_TextMesh.alignment = 
                m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.RIGHT  ? TextAlignment.Right :
                m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.LEFT ? TextAlignment.Left : TextAlignment.Center;
            m_TextMesh.fontSize = (int)m_FontParam.mSize;

            //文字実体
            m_TextShape = new TextShape(m_TextMesh, m_FontParam);
        }

        public override void SetText(string text)
        {
            if (m_Context == null) { return; }
            // The wrap width is the font parameter's mWidth; setText only stores the text, and
            // line breaking happens on the next Render through calcText.
            m_TextShape.setText(m_RichTextStart + text + m_RichTextEnd, m_FontParam.mWidth);
        }

        public override void Render(LWF.Matrix matrix, LWF.ColorTransform colorTransform, int renderingIndex, int renderingCount, bool visible)
        {
            // Hidden objects are deactivated each frame instead of destroyed, so they show again
            // once visible.
            if ((m_Context == null) || (!visible))
            {
                m_GameObject.SetActive(false);
                return;
            }

            m_GameObject.SetActive(true);
            
            // The LWF matrix is converted using the inverse of the stage scale and then multiplied
            // by the parent's local-to-world matrix, so m_RenderMatrix holds world coordinates.
            float scaleByStage = 1.0f / m_lwf.scaleByStage;
            var factory = m_Context.factory;
            factory.ConvertMatrix(ref m_Matrix, matrix, scaleByStage, 0, 0);
            LWF.UnityRenderer.Factory.MultiplyMatrix(ref m_RenderMatrix, m_Context.parent.transform.localToWorldMatrix, m_Matrix);
            // calcText runs here because it measures characters through the renderer bounds, and
            // it returns early until those bounds have width and after one pass per text.
            m_TextShape.calcText();
            
            // X is shifted by the alignment offset scaled by scaleX: with right alignment, width
            // 200 and scaleX 0.5, it moves 100. Z is renderingCount minus renderingIndex, so index
            // 2 of 10 gives 8 and index 9 gives 1.
            m_GameObject.transform.position = new Vector3(m_RenderMatrix.m03 + m_TextShape.offsetX * matrix.scaleX, m_RenderMatrix.m13, m_RenderMatrix.m23 + (renderingCount - renderingIndex));
            m_GameObject.transform.localScale = new Vector3(matrix.scaleX, matrix.scaleY);
        }

        public override void Destruct()
        {
            // The base teardown runs first, then the GameObject this class instantiated is
            // destroyed.
            base.Destruct();
            GameObject.Destroy(m_GameObject);
        }

        /// <summary>
        /// Returns a fixed 10 whatever the font parameters; visible size comes from fontSize and
        /// the per-frame scale.
        /// </summary>
        protected float calcCharacterSize()
        {
            return 10f;
        }

        protected TextAnchor calcTextAnchor()
        {
            // TOP and MIDDLE select the upper and middle rows, and any other vertical value
            // selects the lower row. In each row LEFT and CENTER map directly and anything else
            // gives the right side.
            switch (m_FontParam.mVerticalAlign)
            {
                case LWF.UnityRenderer.ISystemFontRenderer.VerticalAlign.TOP:
                    return 
                        m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.LEFT ? TextAnchor.UpperLeft :
                        m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.CENTER ? TextAnchor.UpperCenter : TextAnchor.UpperRight;
                case LWF.UnityRenderer.ISystemFontRenderer.VerticalAlign.MIDDLE:
                    return 
                        m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.LEFT ? TextAnchor.MiddleLeft :
                        m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.CENTER ? TextAnchor.MiddleCenter : TextAnchor.MiddleRight;
                default:
                    return
                        m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.LEFT ? TextAnchor.LowerLeft :
                        m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.CENTER ? TextAnchor.LowerCenter : TextAnchor.LowerRight;
            }
        }

        /// <summary>
        /// m_Matrix holds the converted LWF matrix and m_RenderMatrix its product with the parent
        /// transform; both are reused on every Render.
        /// </summary>
        private LWF.UnityRenderer.TextContext m_Context;
        private Matrix4x4 m_Matrix;
        private Matrix4x4 m_RenderMatrix;

        /** LWF設定ファイル
                     */
        private LWFConfig m_LwfConfig;
        /** GameObject */
        private GameObject m_GameObject;
        /** テキストメッシュ */
        private TextMesh m_TextMesh;
        /** フォントパラメータ */
        private LWF.UnityRenderer.ISystemFontRenderer.Parameter m_FontParam;
        /** 文字 */
        private TextShape m_TextShape;
        /** テキスト用リッチテキスト開始文字列 */
        private string m_RichTextStart;
        /** テキスト用リッチテキスト終了文字列 */
        private string m_RichTextEnd;
    }
}
