/*
 * Shows the enemy deck for the selected stage. load looks up the enemy table by name, shows the
 * first row's deck name, takes the card id at that row's leader index, starts downloading its icon
 * asset and shows the icon. enemyTableName must be set before load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SallyEnemyDeck : MonoBehaviour
{
	public UILabel m_DeckName;

	public ThumbImageLoader m_CharaIcon;

	private string m_EnemyTableName;
	private string m_StageTableName;
	private int m_StageId;

	void Awake()
	{
		m_DeckName = transform.Find( "SallyEnemyDeckName" ).GetComponent<UILabel>();
		m_CharaIcon = transform.Find( "CharaIcon" ).gameObject.AddComponent<ThumbImageLoader>();
	}

	public void load()
	{
		FixedEnemyTableData.Sheet Sheet = calvonor.SingletonMono<FixedData>.instance.enemyTableData.findFromTableName( m_EnemyTableName );

		m_CharaIcon.loadThumbImage();

		m_DeckName.text = Sheet.list[0].deckName;

		int leaderIndex = Sheet.list[0].leaderIndex;
		// With leaderIndex 2, the leader card is cardId[2] of the first row.
		int i_CardId = Sheet.list[0].cardId[leaderIndex];
		// The download runs on its own; showCharaIcon is called at once without waiting for it.
		StartCoroutine( downloadIconImage(i_CardId) );
		m_CharaIcon.showCharaIcon( i_CardId );
	}

	private IEnumerator downloadIconImage( int i_CardId )
	{
		// Card id 0 skips the download.
		if( i_CardId == 0 )
		{
			yield break;
		}

		yield return StartCoroutine( calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard( i_CardId, AssetBundleManager.ImageType.Icon, typeof( GameObject ) ) );
	}

	public string enemyTableName
	{
		get{ return m_EnemyTableName; }
		set{ m_EnemyTableName = value; }
	}
	public string stageTableName
	{
		get{ return m_StageTableName; }
		set{ m_StageTableName = value; }
	}
	public int stageId
	{
		get{ return m_StageId; }
		set{ m_StageId = value; }
	}
}
