/*
 * Fits the camera viewport to the largest centred area with the guiScreen aspect ratio that the
 * device screen can hold, leaving the spare space outside the viewport on one axis.
 */
using UnityEngine;

/// <summary>
/// LWF Mask目的のカメラクラス
/// </summary>
public class LWFCamera : MonoBehaviour
{
    //======================================================================
    // Event method
    //======================================================================

    /// <summary>
    /// カメラを初期化する
    /// guiScreenに設定した領域を最大に映し出す
    /// </summary>
    private void Start()
    {
        Camera camera = gameObject.camera;
        Vector2 guiScr = calvonor.SingletonMono<calvonor.GlobalConfig>.instance.guiScreen;

        // 出力側で見切れる方の大きさを決める
        float defaultWidth = guiScr.x;
        // width and height are reciprocals, so at most one exceeds 1. With guiScreen 640x960 on a
        // 1536x2048 screen, width = 1.125, defaultWidth becomes 720, and the viewport ends up
        // 0.889 wide and 1 high.
        float width = ((float)Screen.width * guiScr.y) / ((float)Screen.height * guiScr.x);
        if (width > 1f)
        {
            defaultWidth *= width;
        }

        float defaultHeight = guiScr.y;
        float height = ((float)Screen.height * guiScr.x) / ((float)Screen.width * guiScr.y);
        if (height > 1f)
        {
            defaultHeight *= height;
        }

        // rect値の計算
        float rectWidth = guiScr.x / defaultWidth;
        float rectHeight = guiScr.y / defaultHeight;
        // The height fraction is rounded up to the next hundredth, e.g. 0.675 becomes 0.68, while
        // orthographicSize below still uses the unrounded 0.675.
        float minRect = Mathf.Ceil(rectHeight * 100f) * 0.01f;

        Rect rect = new Rect();
        rect.x = (1f - rectWidth) * 0.5f;
        rect.width = rectWidth;
        rect.y = (1f - minRect) * 0.5f;
        rect.height = minRect;

        // カメラを設定
        camera.rect = rect;
        camera.orthographicSize = (guiScr.y * 0.5f) * rectHeight;
    }
}
