/*
 * Inserts line breaks into a TextMesh string so each line fits a given width, measuring each
 * character's width through the renderer bounds of that same TextMesh. setText stores the text and
 * width, shows the raw text, and marks the layout stale. calcText then rebuilds the string once,
 * copying known rich-text tags whole, and computes a horizontal offset from the font alignment.
 * Measured widths are cached per character for the life of the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/** 文字計算
             */
namespace calvonor.lwfEx
{
    public class TextShape
    {
        /// <summary>
        /// Prefixes of Unity rich-text tags. A '&lt;'…'&gt;' run that starts with one of these is
        /// copied whole and not counted toward line width. Tags that take values, such as &lt;size
        /// and &lt;color, are listed without '&gt;' so that "&lt;color=#...&gt;" matches.
        /// </summary>
        private static readonly string[] ESCAPE_STRINGS = new string[]
        {"<b>", "</b>", "<i>", "</i>", "<size", "</size>", "<color", "</color>", "<material", "</material>", "<quad"};

        public TextShape(TextMesh i_TextMesh, LWF.UnityRenderer.ISystemFontRenderer.Parameter i_FontParam)
        {
            m_TextMesh = i_TextMesh;
            m_Renderer = i_TextMesh.GetComponent<Renderer>();
            m_CharWidthList = new Dictionary<char, float>();
            m_FontParam = i_FontParam;
        }

        /// <summary>
        /// Is 0 until calcText runs, and is recomputed by each layout pass.
        /// </summary>
        public float offsetX
        {
            get { return m_OffsetX; }
        }

        /** 計算する */
        public void calcText()
        {
            // Skips when the current text is already laid out, or when the renderer bounds have no
            // width yet; in the second case the next call tries again.
            if (m_IsCalced || (m_Renderer.bounds.size.x <= 0)) { return; }
            m_IsCalced = true;

            StringBuilder text = new StringBuilder();
            char[] chars = m_Text.ToCharArray();
            float wordWidth = 0f;

            for (int i = 0; i < chars.Length; i++)
            {
                char word = chars[i];
                float width;
                
                // Scans from '<' to the first '>' or newline; if a newline or the end of the text
                // comes first, the '<' is measured as an ordinary character.
                if (word == '<')
                {
                    //タグチェック(リッチテキストの場合はタグが改行されない様にする
                    int j = 0;
                    string str = string.Empty;
                    bool isEscape = false;
                    for (; (i + j) < chars.Length; j++)
                    {
                        str += chars[i + j];
                        if(chars[i + j] == '>')
                        {
                            isEscape = true;
                            break;
                        }
                        else if(chars[i + j] == '\n')
                        {
                            break;
                        }
                    }
                    if (isEscape)
                    {
                        isEscape = false;
                        for (int k = 0; k < ESCAPE_STRINGS.Length; k++)
                        {
                            // An index of 0 means the collected tag starts with a known prefix, so
                            // "<color=#ff0000>" matches "<color". Unknown tags such as "<x>" fall
                            // through and are measured one character at a time.
                            if (str.IndexOf(ESCAPE_STRINGS[k]) == 0)
                            {
                                isEscape = true;
                                break;
                            }
                        }
                        if (isEscape)
                        {
                            text.Append(str);
                            // j points at the '>', and the loop's i++ then steps past it.
                            i += j;
                            continue;
                        }
                    }
                }

                // Explicit newlines are kept and reset the running line width.
                if (word == '\n')
                {
                    text.Append(word);
                    wordWidth = 0f;
                    continue;
                }

                // A cached width is used only when positive; a zero entry is measured again.
                if (m_CharWidthList.ContainsKey(word) && (m_CharWidthList[word] > 0))
                {
                    width = m_CharWidthList[word];
                }
                else
                {
                    // Shows the single character and reads the bounds width; the TextMesh text is
                    // replaced with the wrapped result after the loop.
                    m_TextMesh.text = word.ToString();
                    width = m_Renderer.bounds.size.x;
                    m_CharWidthList[word] = width;
                }

                wordWidth += width;
                // With a limit of 100 and widths 40, 40, 30, the third character brings the total
                // to 110, so a break goes before it and the new line starts at 30.
                if (wordWidth > m_Width)
                {
                    text.AppendLine();
                    wordWidth = width;
                }
                text.Append(word);
            }
            
            m_TextMesh.text = text.ToString();
            // RIGHT offsets by the full mWidth and CENTER by half; any other alignment keeps 0.
            m_OffsetX = 0f;
            
            if(m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.RIGHT)
            {
                m_OffsetX = m_FontParam.mWidth;
            }
            else if (m_FontParam.mAlign == LWF.UnityRenderer.ISystemFontRenderer.Align.CENTER)
            {
                m_OffsetX = m_FontParam.mWidth * 0.5f;
            }
        }

        /** テキストを設定 */
        public void setText(string i_Text, float i_Width)
        {
            m_IsCalced = false;
            m_Text = i_Text;
            m_Width = i_Width;
            // Showing the raw text right away gives the renderer bounds a width, which calcText
            // needs before it will run.
            m_TextMesh.text = i_Text;
        }

        /** レンダラー再計算が完了済みか */
        private bool m_IsCalced;
        /** 描画オフセットX */
        private float m_OffsetX;
        /** テキスト */
        private string m_Text;
        /** TextMesh */
        private TextMesh m_TextMesh;
        /** Renderer */
        private Renderer m_Renderer;
        /** 幅 */
        private float m_Width;
        /** 文字ごとの幅 */
        private Dictionary<char, float> m_CharWidthList;
        /** フォントパラメータ */
        private LWF.UnityRenderer.ISystemFontRenderer.Parameter m_FontParam;
    }
}
