/*
 * Base deck slot holding a thumbnail loader; its virtual setupData does nothing, and
 * SallyPlayerDeckItem overrides it.
 */
using UnityEngine;

public class SallyDeckItem : MonoBehaviour
{
	public ThumbImageLoader m_ThumbObj;

	public virtual void setupData( CardData i_CardData, bool isLeader )
	{
	}
}
