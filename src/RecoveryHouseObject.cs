/*
 * Blocks taps on the farm top's recovery house during the tutorial by turning off its button
 * collider; passing false makes it tappable again.
 */
using UnityEngine;

/// <summary>
/// 農場トップの回復ハウス
/// </summary>
public class RecoveryHouseObject : MonoBehaviour
{
    private UIButton m_Button;

    void Awake()
    {
        m_Button = GetComponent<UIButton>();
    }

    /// <summary>
    /// チュートリアル中はハウスを押せなくする
    /// </summary>
    public void setTutorial( bool value )
    {
        m_Button.setColliderEnaibled( !value );
    }
}
