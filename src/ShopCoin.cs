/*
 * Wraps the master-data record for one coin product. setData looks the record up by coin shop id,
 * the read-only properties return its fields, and buy starts the Store purchase coroutine with the
 * record's product id. Every property reads the record, so setData must run before any of them.
 */
using UnityEngine;

//=========================================================
// ショップのコイン一つ分
//=========================================================
public class ShopCoin : MonoBehaviour
{
    FixedShopCoinData.Param shopCoinData;

    /** コインの名前取得 */
    public string itemName
    {
        get{ return shopCoinData.name; }
    }

    /** 購入時に必要なID取得 */
    public string productId
    {
        get{ return shopCoinData.productId; }
    }

    /** 値段取得 */
    public int price
    {
        get{ return shopCoinData.price; }
    }

    /** 個数の取得 */
    public int num
    {
        get{ return shopCoinData.num; }
    }

    /** カテゴリーIDの取得 */
    public int categoryId
    {
        get{ return shopCoinData.categoryId; }
    }

    /** コインIDの取得 */
    public int CoinId
    {
        get{ return shopCoinData.itemId; }
    }

    /** 画像ID取得 */
    public int imageId
    {
        get{ return shopCoinData.imageId; }
    }

    /** 購入する */
    public void buy()
    {
        Store store = calvonor.SingletonMono<Store>.instance;

        // The coroutine runs on this component, so Unity stops it if this object is deactivated or
        // destroyed.
        StartCoroutine( store.purchaseProduct( productId ) );
    }

    public void setData( int i_CoinShopId )
    {
        shopCoinData = calvonor.SingletonMono<FixedData>.instance.shopCoinData.findFromItemId( i_CoinShopId );
    }
}
