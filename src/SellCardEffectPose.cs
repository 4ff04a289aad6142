/*
 * Pose layer of the sell animation, loaded from the card's pose bundle and centered.
 */
using UnityEngine;

public class SellCardEffectPose : EffectBase
{
    protected override void Start()
    {
    }

    public void load(int i_CardId)
    {
        m_IsAssetBundle = true;
        texturePath = AssetBundleManager.createBundleName(i_CardId, AssetBundleManager.ImageType.Pose);

        loadLWF();

        moveToCenter();
    }
}
