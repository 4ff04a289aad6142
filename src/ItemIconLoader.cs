/*
 * Sets a sprite's atlas and sprite name from an item's category and id. Gems and items share one
 * atlas keyed by a padded code. Seeds map through seed data to an image id, and cards start an
 * asset bundle download and hand off to CardImageLoader.
 */
using UnityEngine;

using calvonor;

/// <summary>
/// アイテムのCategoryId,ItemIdからアイコン画像を読み込む
/// 1.このクラスをUISpriteにアタッチ
/// 2.ItemIconLoader.loadIcon()に適切なCategoryIdとItemIdを渡して呼び出し
/// </summary>
public class ItemIconLoader : MonoBehaviour {

	public void loadIcon(UISprite i_Icon, int i_CategoryId, int i_ItemId)
	{
		i_Icon.gameObject.SetActive(true);
		// Only gem, item, seed and card categories have icons; any other category
		// hides the sprite.
		switch ((GlobalDefine.CategoryType)i_CategoryId)
		{
		case GlobalDefine.CategoryType.GEM:
		case GlobalDefine.CategoryType.ITEM:
			loadItemIcon(i_Icon, i_CategoryId, i_ItemId);	break;
		case GlobalDefine.CategoryType.SEED: loadSeedIcon(i_Icon, i_ItemId);	break;
		case GlobalDefine.CategoryType.CARD: loadCharaIcon(i_Icon, i_ItemId);	break;
		default: i_Icon.gameObject.SetActive(false);	break;
		}
	}

	private void loadItemIcon(UISprite i_Sprite, int i_CategoryId, int i_ItemId)
	{
		string atlasName = "itemIcon";
		// For example, category 2 and item 15 give "02" + "0015" = "020015".
		string spriteName = i_CategoryId.ToString("00") + i_ItemId.ToString("0000");

		GameObject atlasObj = Resources.Load(atlasName) as GameObject;
		// If the resource is missing, the sprite stays active with its previous atlas and name.
		if(atlasObj)
		{
			// The atlas object's components run fitAtlasToResolution if any defines it;
			// DontRequireReceiver avoids an error when none does.
			atlasObj.SendMessage("fitAtlasToResolution",SendMessageOptions.DontRequireReceiver);
			i_Sprite.atlas = atlasObj.GetComponent<UIAtlas>();
			i_Sprite.spriteName = spriteName;
		}
	}

	private void loadSeedIcon(UISprite i_Sprite, int i_ItemId)
	{
		// ItemIdからSeedImageIdに変換
		string atlasName = SingletonMono<FixedData>.instance.seedData.findFromSeedId(i_ItemId).imageId.ToString("0000");
		GameObject atlasObj = Resources.Load("Seed") as GameObject;
		if(atlasObj)
		{
			atlasObj.SendMessage("fitAtlasToResolution",SendMessageOptions.DontRequireReceiver);
			
			i_Sprite.atlas = atlasObj.GetComponent<UIAtlas>();
			i_Sprite.spriteName = atlasName;	//spriteNameとatlasNameは一緒
		}
	}

	private void loadCharaIcon(UISprite i_Sprite, int i_CardId)
	{
		CardImageLoader cardImageLoader = i_Sprite.gameObject.GetComponent<CardImageLoader>();
		
		if( cardImageLoader == null ) {
			cardImageLoader = i_Sprite.gameObject.AddComponent<CardImageLoader>();
		}
		
		// 画像読み込み開始
		StartCoroutine(SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard(
			i_CardId,
			AssetBundleManager.ImageType.Icon,
			typeof(GameObject)));
		
		cardImageLoader.loadIconImage( i_CardId );
	}
}
