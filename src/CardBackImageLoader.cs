/*
 * Puts a card back on this object's UISprite. It loads a prefab from Resources and fits that
 * prefab's atlas to the resolution. It then uses the prefab's UIAtlas and picks the sprite that
 * matches the nature number.
 */
using calvonor;
using UnityEngine;

/// <summary>
/// カードの背面画像をロードするクラス.
/// </summary>
public class CardBackImageLoader : MonoBehaviour
{
	/// <summary>
	/// ケージスプライト.
	/// </summary>
	private UISprite m_Sprite;

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		m_Sprite = GetComponent<UISprite>();
	}

	/// <summary>
	/// カードの背面画像をロードする.
	/// </summary>
	public void loadCardBackImage( int i_Nature )
	{
		GameObject l_CardBackAsset = Resources.Load( "Card/BackGround/CardBack" ) as GameObject;

		// If the prefab is missing, the error is logged and the sprite keeps its current atlas and
		// name.
		if( l_CardBackAsset == null ) {
			Debug.LogError( "Atlas Nothiong" );
			return;
		}

		ResolutionSwitchController l_Controller = l_CardBackAsset.GetComponent<ResolutionSwitchController>();

		l_Controller.fitAtlasToResolution();

		if( m_Sprite == null ) {
			m_Sprite = GetComponent<UISprite>();
		}

		m_Sprite.atlas = l_Controller.GetComponent<UIAtlas>();
		// The number is padded to two digits, so nature 7 gives "CardBg07" and nature 12 gives
		// "CardBg12".
		m_Sprite.spriteName = "CardBg" + i_Nature.ToString("00");

	}

}
