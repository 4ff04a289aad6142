/*
 * One setUp call prepares the hybrid, sell-card and edit-highlight effect components, in that
 * order.
 */
using UnityEngine;

public class CharaLWFController : MonoBehaviour
{
    public HybridEffectPlayer m_HybridEffectPlayer;
    public SellCardEffect m_SellCardEffectPlayer;
    public EditCardHighlightEffect m_EditCardHighLightEffect;

    public void setUp()
    {
        m_HybridEffectPlayer.setUp();
        m_SellCardEffectPlayer.setUp();
        m_EditCardHighLightEffect.setUp();
    }
}
