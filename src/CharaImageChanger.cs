/*
 * Shows the leader card of the first deck as a full image. setUp reads that deck's leader slot,
 * maps the slot to a unique card id and then to a card id. It then waits for that card's pose
 * asset bundle before asking the attached CardImageLoader to draw it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CardImageLoader))]
public class CharaImageChanger : MonoBehaviour
{
	public CardImageLoader loader;

	public IEnumerator setUp()
	{
		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
		// Without server data there is no deck to read, so the coroutine ends and no image is
		// loaded.
		if (serverData == null)
		{
			yield break;
		}
		int deckLeader = serverData.userDeckData.deckList[0].deckLeader;
		string cardUId = serverData.userDeckData.deckList[0].uniqueId[deckLeader];
		int cardId = serverData.userCardData.find(cardUId).cardId;
		yield return base.StartCoroutine(this.loadAssetBundle(cardId));
		this.loader = base.GetComponent<CardImageLoader>();
		this.loader.loadWholeImage(cardId);
		yield break;
	}

	private IEnumerator loadAssetBundle(int cardId)
	{
		yield return base.StartCoroutine(calvonor.SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(cardId, AssetBundleManager.ImageType.Pose, typeof(GameObject)));
		yield break;
	}
}
