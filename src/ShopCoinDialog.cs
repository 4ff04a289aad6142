/*
 * Drives one row of the coin shop list. Awake caches the name and price labels, the icon and the
 * buy button, and adds a ShopCoin. setUp loads the coin record into that ShopCoin, sets the icon
 * and labels, and binds the buy button to ShopCoin.buy. The list controller reruns setLabel alone
 * to refresh rows it has already built.
 */
using UnityEngine;

//=========================================================
// ショップリストの項目
//=========================================================
public class ShopCoinDialog : MonoBehaviour
{
    public UILabel m_NameLabel;

    public UILabel m_PriceLabel;

    public UISprite m_ItemIcon;

    public UIButton m_BuyButton;

    ShopCoin m_ShopCoin;

	void Awake ()
    {
        //名前ラベル
        m_NameLabel = transform.FindChild("ItemName").GetComponent<UILabel>();

        //値段ラベル
        m_PriceLabel = transform.FindChild("PriceNum").GetComponent<UILabel>();

        //アイコン取得
        m_ItemIcon = transform.FindChild("ItemIcon").GetComponent<UISprite>();

        //ボタン取得
        m_BuyButton = transform.FindChild("Buy").GetComponent<UIButton>();

        //ショップアイテムデータ
        m_ShopCoin = gameObject.AddComponent<ShopCoin>();
	}
	
    public void setUp(int i_ShopCoinId){
        m_ShopCoin = GetComponent<ShopCoin>();
        m_ShopCoin.setData(i_ShopCoinId);
        
        loadImage();
        setLabel();

        setButtonEvent();
    }

    public void setLabel()
    {
        //価格
        m_PriceLabel.text = m_ShopCoin.price.ToString();

        //名前
        m_NameLabel.text = m_ShopCoin.itemName;

        //リストの整列のため、ゲームオブジェクト名を変更
        name = m_ShopCoin.CoinId.ToString("0000");
    }

    public void setButtonEvent(){
        // Set replaces earlier handlers, so a repeated setUp does not stack purchase calls on the
        // button.
        EventDelegate.Set( m_BuyButton.onClick, delegate(){ buyCoin(); CommonSEPlayer.findComponent().playTap(); } );
    }

    public void buyCoin()
    {
        m_ShopCoin.buy();
    }

    public void loadImage()
    {
        string atlasName = "itemIcon";
        // The sprite name is the two-digit category followed by the four-digit image id, so
        // category 2 with image 5 gives 020005.
        string spriteName = m_ShopCoin.categoryId.ToString("00") + m_ShopCoin.imageId.ToString("0000");

        GameObject atlasObj = Resources.Load(atlasName) as GameObject;

        if (atlasObj)
        {
            atlasObj.SendMessage("fitAtlasToResolution", SendMessageOptions.DontRequireReceiver);
            m_ItemIcon.atlas = atlasObj.GetComponent<UIAtlas>();
            m_ItemIcon.spriteName = spriteName;
        }
    }
}
