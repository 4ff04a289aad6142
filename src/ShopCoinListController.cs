/*
 * Builds and shows the scrolling coin shop list. Awake prepares the row template and a vertical
 * grid, attaches scroll helpers, moves the caution note into the list, and either moves the
 * free-coin button into the list or hides it, depending on a server config flag. Each time the
 * object is enabled, createList builds one row per coin in the master data, or only relabels rows
 * that already exist, then hides the template and resets the scroll position. showList and
 * hideList also toggle the scroll bar with the list.
 */
using UnityEngine;
using System.Collections;

//=========================================================
// ショップリストのスクロールビュー
//=========================================================
public class ShopCoinListController : VerticalListController
{
    ScrollBarController m_ScrollBarController;
    FreeCoinGet m_FreeCoinGet;

    private readonly int OFFSET_Y = 5;

    protected override void Awake()
    {
        m_ListObj = transform.FindChild("Items/Item/CoinShopListItem").gameObject;
        // The drag-scroll component on the buy button lets a drag that starts on the button still
        // scroll the list.
        m_ListObj.transform.Find("Buy").gameObject.AddComponent<UIDragScrollView>();

        int height = m_ListObj.transform.Find("ShopListItemBg").GetComponent<UISprite>().height;
        // Same pitch rule as the owned-item list: background height plus 5.
        gameObject.AddComponent<AddUIGrid>().setUpVertical( height + OFFSET_Y );

        base.Awake();

        gameObject.AddComponent<ScrollViewAnchorSetter>();

        m_ScrollBarController = gameObject.AddComponent<ScrollBarController>();
        m_ScrollBarController.atach();
        
        // ゲーム内のコインゲットの注意書きを配置
        GameObject caution = transform.FindChild( "Items/Item/Caution" ).gameObject;
        // Reparenting makes the note a direct child of the list, beside the rows.
        caution.transform.parent = transform;

        // 無料コインゲットボタンを配置
        m_FreeCoinGet = transform.FindChild( "Items/Item/FreeCoinGet" ).gameObject.AddComponent<FreeCoinGet>();
        // The button joins the list only when the server config enables it; otherwise it stays
        // under the template path and is switched off.
        if ( calvonor.SingletonMono<ServerData>.instance.configData.isEnableTapJoy )
        {
            m_FreeCoinGet.transform.parent = transform;
        }
        else
        {
            m_FreeCoinGet.gameObject.SetActive( false );
        }
    }

    void Start()
    {
        //スクロールバー設置
        m_ScrollBarController.setAnchor();
    }

    void OnEnable()
    {
        // Throws rather than building, because createList reads the master data singleton
        // directly.
        if ( calvonor.SingletonMono<FixedData>.instance == null )
        {
            throw new UnityException( "FixedData.instance is Null" );
        }
        createList();
    }

    /** リスト作成の更新を行うだけ */
    public override void createList()
    {
        FixedShopCoinData shopCoinData = calvonor.SingletonMono<FixedData>.instance.shopCoinData;
        
        // The template is switched on so that clones start active, and it is switched off again
        // after the loop.
        m_ListObj.SetActive(true);

        for ( int i = 0; i < shopCoinData.param.Count; i++ )
        {
            int shopCoinId = shopCoinData.param[i].itemId;
            //子要素検索
            Transform tmp = transform.FindChild( shopCoinId.ToString("0000") );
            //二つ目以降の処理
            if(tmp){
                // Existing rows only get their labels refreshed; the icon and button binding from
                // the first setUp stay as they are.
                tmp.GetComponent<ShopCoinDialog>().setLabel();
                continue;
            }

            //最初のオブジェクト生成
            GameObject clone;
            clone = Instantiate(m_ListObj) as GameObject;
            clone.transform.parent = transform;
            //ワールドスケールを1にする
            clone.transform.localScale = Vector3.one;
            clone.SetActive(true);
            //アイテムデータセット
            clone.AddComponent<ShopCoinDialog>();
            // The clone is active before AddComponent, so the new component's Awake has already
            // cached its labels and buttons when setUp runs.
            clone.GetComponent<ShopCoinDialog>().setUp(shopCoinId);
        }

        //ディスプレイタスク用オブジェクトを見えなくする
        m_ListObj.SetActive(false);
        
        //リストが正しい位置になるよう変更
        resetPosition();
    }

    /** 表示とリストの位置の調整をする */
    public override void showList()
    {
        base.showList();

        resetPosition();
        m_ScrollBarController.myScrollBar.gameObject.SetActive(true);
    }

    public override void hideList()
    {
        base.hideList();
        m_ScrollBarController.myScrollBar.gameObject.SetActive(false);
    }

    /** ダミー要素を作る */
    void createDummyListObj()
    {
        // Shows one placeholder row named 9999, cloned from the template without coin data, and
        // only reactivates it if it already exists.
        string name = "9999";
        Transform dummy = transform.FindChild(name);

        //既に存在する場合
        if (dummy)
        {
            dummy.gameObject.SetActive(true);
            return;
        }

        //初生成の場合
        GameObject clone;
        clone = Instantiate(m_ListObj) as GameObject;
        clone.transform.parent = transform;
        //ワールドスケールを1にする
        clone.transform.localScale = Vector3.one;
        //とりあえず活かす
        clone.SetActive(true);
        //値格納
        clone.name = name;
    }

    /** ダミー要素を消す */
    void hideDummyListObj()
    {
        string name = "9999";
        Transform dummy = transform.FindChild(name);

        //既に存在する場合
        if (dummy)
        {
            dummy.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Checks once per frame until the repositioner component is disabled, then hides the
    /// placeholder row.
    /// </summary>
    IEnumerator listReset()
    {
        while ( true )
        {
            if ( !m_Repositioner.enabled )
            {
                //ダミー要素を隠す
                hideDummyListObj();
                break;
            }
            yield return null;
        }
    }
}
