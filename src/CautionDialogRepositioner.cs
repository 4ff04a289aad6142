/*
 * Each call to reposition moves the object down by offsetY in local space, and calls add up: two
 * calls with 10 move it 20.
 */
using UnityEngine;

/// <summary>
/// 購入確認ダイアログの位置をずらす。
/// </summary>
public class CautionDialogRepositioner : MonoBehaviour
{
	public int offsetY = 0;

    /// <summary>
    /// 指定量posをずらす
    /// </summary>
    public void reposition()
    {
		Vector3 pos = transform.localPosition;
		pos.y -= offsetY;
		transform.localPosition = pos;
    }
}
