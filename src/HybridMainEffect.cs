/*
 * Main fusion animation; when it finishes it hands over to the player's success step and hides
 * itself, which tapCheck then reads as the main part being over.
 */
using UnityEngine;

public class HybridMainEffect : EffectBase
{
    public HybridEffectPlayer m_HybridEffectPlayer;
    public System.Action effectFinish;

    protected override void Start()
    {
    }

    private void lwfEvent_Finish()
    {
        m_HybridEffectPlayer.playSuccessEffect();
        this.gameObject.SetActive(false);
    }

    public override void playEffect(string i_PlayLabel)
    {
        base.playEffect(i_PlayLabel);
    }
}
