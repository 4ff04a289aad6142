/*
 * Sets this object's UISprite to a seed image from the Resources atlas prefab "Seed", naming the
 * sprite by the zero-padded seed id.
 */
using UnityEngine;

public class BattleResultSeedIcon : MonoBehaviour {

    private UISprite m_Image;

    void Awake()
    {
        m_Image = GetComponent<UISprite>();
    }

    public void loadSeedIcon(int i_SeedId)
    {
        // Pads to at least three digits: seed 7 becomes "007" and 123 stays "123".
        string spriteName = i_SeedId.ToString("000");

        // Set Atlas.
        var aterlasPrefab = Resources.Load( "Seed" )  as GameObject;
        // If the prefab fails to load, the sprite keeps its current atlas and name.
        if(aterlasPrefab)
        {
            aterlasPrefab.SendMessage( "fitAtlasToResolution", SendMessageOptions.DontRequireReceiver );
            m_Image.atlas = aterlasPrefab.GetComponent<UIAtlas>();

            // Set spriteName.
            m_Image.spriteName = spriteName;
        }
    }
}
