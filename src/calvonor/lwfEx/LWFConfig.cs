using UnityEngine;

namespace calvonor.lwfEx
{
    /// <summary>
    /// LWF表示の設定
    /// </summary>
    public class LWFConfig : SingletonMono<LWFConfig> {

        // 定数
        #region constant
        /// <summary>
        /// Stage width an LWF is fitted to when the device is wider than the game (FitForWidth),
        /// the game's width.
        /// </summary>
        public float m_FitForX = 640.0f;
        /// <summary>Stage height an LWF is fitted to otherwise (FitForHeight), the game's height.</summary>
        public float m_FitForY = 960.0f;
        /// <summary>Resources path of the prefab that TextRendererEx instantiates for each LWF text.</summary>
        public string m_TextObjectPath = "LWF/TextObject";
        #endregion constant

        // public: properties
        #region public properties
        public float fitForX { get { return this.m_FitForX; } }
        public float fitForY { get { return this.m_FitForY; } }
        public string textObjectPath { get { return this.m_TextObjectPath; } }
        #endregion public properties
    }
}
