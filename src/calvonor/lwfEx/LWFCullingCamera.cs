/*
 * Fits a camera to a rectangular culling region given in design-screen coordinates measured from
 * the top-left corner. Awake settles which camera to change. Start converts the region to a pixel
 * rectangle, scaling by screen width or height depending on GlobalConfig.isDeviceScreenWide and
 * centring the design area along the other axis. It then sets the camera's viewport rect, its
 * orthographic size and, per m_SetPosition, its world position.
 */
using UnityEngine;


/// <summary>
/// LWFカリング用のカメラ脳クラス
/// カメラの配置とパラメータをいい感じにするクラス
/// </summary>
namespace calvonor.lwfEx
{
    /// <summary>
    /// カメラに配置するクラス
    /// </summary>
    public class LWFCullingCamera : MonoBehaviour
    {
        //======================================================================
        // Enum
        //======================================================================

        /// <summary>
        /// カメラ配置場所
        /// </summary>
        public enum ePosition
        {
            CENTER,
            SCREEN,
            CULLING,
        }


        //======================================================================
        // Veriable
        //======================================================================

        /// <summary>
        /// 変更するカメラ
        /// </summary>
        public Camera m_Camera;

        /// <summary>
        /// カリング開始位置
        /// </summary>
        public Vector2 m_StartPos;

        /// <summary>
        /// カリングのサイズ
        /// </summary>
        public Vector2 m_CullingSize;

        /// <summary>
        /// カメラ配置位置
        /// </summary>
        public ePosition m_SetPosition;

        //======================================================================
        // Event method
        //======================================================================

        private void Awake()
        {
            // A camera assigned in the inspector is kept; otherwise the Camera on this GameObject
            // is used.
            if (m_Camera != null)
            {
                return;
            }

            m_Camera = gameObject.GetComponent<Camera>();
        }

        /// <summary>
        /// Start時の処理
        /// </summary>
        private void Start()
        {
            GlobalConfig glConf = SingletonMono<GlobalConfig>.instance;
            Rect rectBg;

            // カリングエリアを画面サイズにあわせて拡大・縮小
            if (glConf.isDeviceScreenWide == true)
            {
                // 幅が設定しているスクリーンより広い
                float scaleX = (float)Screen.width / glConf.guiScreen.x;
                // Offset that centres the scaled design height on the screen: with a 960x640
                // design on a 1920x1080 screen, scaleX is 2 and diffY is (1080 - 1280) / 2 = -100.
                float diffY = ((float)Screen.height - glConf.guiScreen.y * scaleX) / 2f;
                // Continuing that example, start (100, 100) and size (300, 200) give a pixel rect
                // of (200, 100, 600, 400).
                rectBg = new Rect(
                    m_StartPos.x * scaleX,
                    m_StartPos.y * scaleX + diffY,
                    m_CullingSize.x * scaleX,
                    m_CullingSize.y * scaleX);
                // In the wide branch, half the culling height is scaled by guiAspect over
                // deviceAspect.
                m_Camera.orthographicSize = m_CullingSize.y * (glConf.guiAspect / (glConf.deviceAspect * 2f));
            }
            else
            {
                // 高さが設定しているスクリーンより広い
                float scaleY = (float)Screen.height / glConf.guiScreen.y;
                float diffX = ((float)Screen.width - glConf.guiScreen.x * scaleY) / 2f;
                rectBg = new Rect(
                    (m_StartPos.x * scaleY) + diffX,
                    m_StartPos.y * scaleY,
                    m_CullingSize.x * scaleY,
                    m_CullingSize.y * scaleY);
                // Half the culling height, so the view spans m_CullingSize.y world units
                // vertically.
                m_Camera.orthographicSize = m_CullingSize.y / 2f;
            }

            // カメラの表示領域（rect値）を変更する
            m_Camera.rect = new Rect(
                rectBg.x / Screen.width,
                ((float)Screen.height - rectBg.y - rectBg.height) / Screen.height,
                rectBg.width / Screen.width,
                rectBg.height / Screen.height);

            // カメラの位置を変更する
            float scale = (glConf.isDeviceScreenWide == true) ? (glConf.guiAspect / glConf.deviceAspect) : 1f;
            // Before this, the viewport y was flipped to Unity's bottom-left origin: in the
            // example, (1080 - 100 - 400) / 1080 ≈ 0.537. The position offsets below are
            // multiplied by scale, which is 1 outside the wide branch.
            switch (m_SetPosition)
            {
                // Leaves the transform position as it was.
                case ePosition.CENTER:
                    // 特に何もしない
                    break;
                case ePosition.SCREEN:
                    // With a 960x640 design and a 300x200 region, this gives (-330, 220, 0) before
                    // scaling.
                    gameObject.transform.position = new Vector3(
                        -(glConf.guiScreen.x - m_CullingSize.x) / 2f,
                        (glConf.guiScreen.y - m_CullingSize.y) / 2f,
                        0f) * scale;
                    break;
                case ePosition.CULLING:
                    // Moves the camera to the region's centre in a centred, y-up frame: start
                    // (100, 100) with the same sizes gives (100 - 330, 220 - 100) = (-230, 120, 0)
                    // before scaling.
                    gameObject.transform.position = new Vector3(
                        m_StartPos.x + ((m_CullingSize.x - glConf.guiScreen.x) / 2f),
                        ((glConf.guiScreen.y - m_CullingSize.y) / 2f) - m_StartPos.y,
                        0f) * scale;
                    break;
            }
        }
    }

}
