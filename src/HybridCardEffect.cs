/*
 * Card image layer of the fusion animation: loadEffect points texturePath at the card's bundle
 * name and loads the LWF, and playEffect resets position through repositionMoveToLwf(0, 0) before
 * jumping to the given label.
 */
using UnityEngine;

public class HybridCardEffect : EffectBase
{
    protected override void Start()
    {
    }

    private void lwfEvent_Finish()
    {
    }

    public override void stopEffect()
    {
        Destroy(this.gameObject);
    }

    public override void playEffect(string i_PlayLabel)
    {
        repositionMoveToLwf(0f, 0f);

        rootMovie.GotoAndPlay(i_PlayLabel);
    }

    public void loadEffect(int i_BaseCardId)
    {
        texturePath = AssetBundleManager.createBundleName(i_BaseCardId, AssetBundleManager.ImageType.Card);

        loadLWF();
    }
}
