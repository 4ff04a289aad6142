/*
 * Singleton that holds the GUI design resolution and values derived from it and from the device
 * screen. These are computed once in initializeSingleton, and InputData reads them to map the
 * pointer. Aspect ratios here are height divided by width.
 */
using UnityEngine;

namespace calvonor {
    public class GlobalConfig : SingletonMono<GlobalConfig> {

        // 定数
        #region constant
        /// <summary>ゲーム内解像度</summary>
        [Compact]
        public Vector2 m_GUIScreen = new Vector2 (640.0f, 960.0f);
        #endregion constant

        // メンバ変数
        #region memberVariable
        /// <summary>ゲームスクリーンのアスペクト比</summary>
        private float m_GUIAspect;
        /// <summary>端末スクリーンのアスペクト比</summary>
        private float m_DeviceAspect;
        /// <summary>
        /// Centre of the device screen in pixels, halved with a shift on the integer size, so an
        /// odd width such as 1081 gives 540.
        /// </summary>
        private Vector2 m_ScreenHalf;
        private Vector2 m_GuiScreenHalf;
        #endregion memberVariable

        // public: methods
        #region public methods
        protected override void initializeSingleton()
        {
            // アスペクト比を計算
            this.m_GUIAspect = this.guiScreen.y / this.guiScreen.x;
            this.m_DeviceAspect = (float)Screen.height / (float)Screen.width;

            // 画面上の中心位置を計算しておく
            this.m_ScreenHalf = new Vector2(Screen.width >> 1, Screen.height >> 1);

            // ゲーム内の中心位置を計算しておく
            this.m_GuiScreenHalf = this.m_GUIScreen * 0.5f;
        }
        #endregion public methods

        // public: properties
        #region public properties
        public Vector2 guiScreen { get { return this.m_GUIScreen; } }
        public float guiAspect { get { return this.m_GUIAspect; } }
        public float deviceAspect { get { return this.m_DeviceAspect; } }
        /// <summary>
        /// True when the device is proportionally taller than the GUI. For example, 960/640 is 1.5,
        /// which is below 1920/1080 at about 1.78.
        /// </summary>
        public bool isDeviceScreenWide { get { return this.guiAspect < this.deviceAspect; } }
        public Vector2 screenHalf { get { return this.m_ScreenHalf; } }
        public Vector2 guiScreenHalf { get { return this.m_GuiScreenHalf; } }
        #endregion public properties
    }
}
