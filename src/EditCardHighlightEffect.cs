/*
 * Highlight effect that loads its LWF on setUp and is left active even after stopEffect.
 */
using UnityEngine;

public class EditCardHighlightEffect : EffectBase
{
    protected override void Start()
    {
    }

    public void setUp()
    {
        this.loadLWF();
    }

    public override void stopEffect()
    {
        base.stopEffect();

        this.gameObject.SetActive(true);
    }
}
