using UnityEngine;

/// <summary>
/// カード詳細画面のフィラブランド画像のChanger.
/// </summary>
public class CharaMaturityIconChanger : MonoBehaviour
{
	/// <summary>
	/// Sprites.
	/// </summary>
	private UISprite[] m_Sprites;

    /// <summary>
    /// The enum order must match the order of the child sprites, since the indexes below pick
    /// children by position.
    /// </summary>
    private enum Brand
    {
        WURZEL,
        VICTORIA,
        KALE,
        SCOVILLE,
        RYAPINE,
        JAN_DO_RION
    }

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		m_Sprites = transform.GetComponentsInChildren<UISprite>();
	}

	/// <summary>
	/// マチュリティの画像を変更する.
	/// </summary>
	/// <param name='i_MaturityId'>マチュリティID.</param>
	public void changeMaturity(int i_MaturityId)
	{
		allDeactive();

		// Only ids 100 to 400 map to a sprite; any other id leaves every brand image hidden.
		int i_Index;
		switch (i_MaturityId)
		{
		case 100:
			//すかび.
			i_Index = 3;
			break;
		case 200:
			//ジアンドリオン.
			i_Index = 5;
			break;
		case 300:
			//ヴュルツ.
			i_Index = 0;
			break;
		case 400:
			//KALE.
			i_Index = 2;
			break;
		default:
			return;
		}
		// The index counts sprites from GetComponentsInChildren, so reordering the children
		// changes which brand is shown.
		m_Sprites[i_Index].gameObject.SetActive(true);
	}

	/// <summary>
	/// すべてのイメージを非アクティブにする.
	/// </summary>
	private void allDeactive()
	{
		foreach (UISprite sprite in m_Sprites)
		{
			sprite.gameObject.SetActive(false);
		}
	}
}
