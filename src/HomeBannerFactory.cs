/*
 * Builds the home banner slots by reusing a template child under "Scrollview/Items" and cloning
 * it, then fills each slot with a texture and banner data. Awake must run before create: it finds
 * the container and template and adds HomeBanner to the template's inner "Banner" child, so every
 * clone carries one. setData then fills the slots, cycling through the data when there are fewer
 * entries than slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeBannerFactory : MonoBehaviour
{
	public GameObject original;
	private Transform root;
	private void Awake()
	{
		root = transform.Find("Scrollview/Items");
		original = root.Find("Banner").gameObject;
		original.transform.Find("Banner").gameObject.AddComponent<HomeBanner>();
	}
	public List<HomeBanner> create( int count )
	{
		List<HomeBanner> list = new List<HomeBanner>();

		// A count of 0 returns an empty list, 2 or 3 is doubled (3 gives 6 slots), and any other
		// value goes to createImpl, which always returns at least the template, so 1 or a negative
		// count gives one slot.
		switch( count )
		{
		case 0:
			//何個生成してもOKだか0生成はなし
			break;
		case 2:
		case 3:
			//2,3つ生成する場合、横に２つ分出てしまって意味がないので
			//2個ずつバナーリストを作って作成
			list = createDouble( count );
			break;
		default:
			//0,2,3以外の数字
			list = createImpl( count );
			break;
		}
		return list;
	}

	public void setData( List<Texture2D> textureList, List<BannerData> bannerDataList, List<HomeBanner> homebannerList )
	{
		//数が足りなければ、同じ画像を設定
		int maxInfo = textureList.Count;
		for( int i = 0; i < homebannerList.Count; i++ )
		{
			// The index wraps, so 3 textures over 6 banners gives 0,1,2,0,1,2; textureList must
			// not be empty, and bannerDataList must be at least as long.
			int num = i % maxInfo;
			homebannerList[ i ].setData( textureList[ num ], bannerDataList[ num ] );
		}
	}

	//2個ずつ作って返す
	private List<HomeBanner> createDouble( int count )
	{
		List<HomeBanner> list = new List<HomeBanner>();
		list = createImpl( count * 2 );
		return list;
	}

	//count数分、裏画像を生成
	private List<HomeBanner> createImpl( int count )
	{
		List<HomeBanner> list = new List<HomeBanner>();

		Transform cover = original.transform.Find( "Banner" );
		HomeBanner homeBanner = cover.GetComponent<HomeBanner>();

		// The template itself is the first slot, so clones are numbered from 1.
		original.name = "Banner00";
		list.Add( homeBanner );

		for( int i = 1; i < count; i++ )
		{
			GameObject itemObj = Object.Instantiate( original ) as GameObject;
			Transform staticCover = itemObj.transform.Find( "Banner" );
			HomeBanner newHomeBanner = staticCover.GetComponent<HomeBanner>();
			// The parent is set first so the local scale and the position of i units to the right
			// are applied in the container's space.
			itemObj.transform.parent = root;
			itemObj.transform.localScale = Vector3.one;
			itemObj.transform.localPosition = Vector3.right * i;
			itemObj.name = "Banner" + i.ToString( "00" );
			list.Add( newHomeBanner );
		}
		return list;
	}
}
