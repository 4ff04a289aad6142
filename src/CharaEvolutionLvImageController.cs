using calvonor;
using UnityEngine;

/// <summary>
/// カードの進化レベル表示のイメージのコントロールクラス.
/// </summary>
public class CharaEvolutionLvImageController : MonoBehaviour
{
	/// <summary>
	/// カードのLevelのイメージ.
	/// </summary>
	public UISprite[] m_LvImages;
	
	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		m_LvImages = transform.GetComponentsInChildren<UISprite>();
	}
	
	/// <summary>
	/// 進化レベルをセットする.
	/// </summary>
	/// <param name="i_EvolutionLv">進化レベル.</param>
	public void setImage( int i_EvolutionLv )
	{
		allDeactive();
		// Level n activates the parents of the first n sprites; a level above the sprite count
		// throws an index error, and 0 shows nothing.
		for( int i = 0; i < i_EvolutionLv; i++ ) {
			m_LvImages[i].transform.parent.gameObject.SetActive( true );
		}
	}
	
	/// <summary>
	/// 表示している進化レベルをすべて非表示にする.
	/// </summary>
	private void allDeactive() {
		foreach ( UISprite sprite in m_LvImages ) {
			// The parent object is toggled, not the sprite, so anything grouped with each level
			// image shows and hides with it.
			sprite.transform.parent.gameObject.SetActive( false );
		}
	}
}
