/*
 * Writes a level number to the child Thumb's CharaThumbImageObject and has it recolour by level
 * against the maximum. The thumb is looked up lazily on first use.
 */
using UnityEngine;

public class RewardCharaStatusSetter : MonoBehaviour
{
    private CharaThumbImageObject m_thumbImageObj;

    /// <summary>
    /// SetLevel and MaxLevel.
    /// </summary>
    /// <param name="i_Lv"></param>
    /// <param name="i_MaxLv"></param>
    public void setStatus(int i_Lv, int i_MaxLv)
    {
        if (m_thumbImageObj == null)
        {
            setInstance();
        }

        m_thumbImageObj.lvInfo.m_CharaLvNum.text = i_Lv.ToString();

        m_thumbImageObj.lvInfo.changeColor(i_Lv, i_MaxLv);
    }

    private void setInstance()
    {
        // Needs a direct child named Thumb; the image object can sit on it or on any of its
        // children.
        var thumbTransform = this.transform.FindChild("Thumb");
        m_thumbImageObj = thumbTransform.GetComponentInChildren<CharaThumbImageObject>();
    }
}
