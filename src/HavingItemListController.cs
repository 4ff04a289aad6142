/*
 * Builds the scrolling list of items the user owns from the server item dictionary of id to count.
 * Awake prepares the row template, sizes a vertical grid from the row background height, and
 * attaches scroll helpers around the base setup. createList reuses rows already named by item id
 * and clones the template only for new ids, hiding rows whose count is zero. showList rebuilds the
 * rows, anchors the scroll bar, shows the list and resets the scroll position.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================================
//所持アイテムリストのスクロールビュー
//=========================================================
public class HavingItemListController : VerticalListController
{
    ScrollBarController m_ScrollBarController;

    /// <summary>
    /// Every entry in the owned-item dictionary is treated as category 3, both for the master
    /// lookup and for the icon name.
    /// </summary>
    private readonly int CATEGORY_ID = 3;

    private readonly int OFFSET_Y = 5;

    protected override void Awake()
    {
        m_ListObj = transform.FindChild("Items/Item/HavingItemListItem").gameObject;
        // HavingItem is added to the template so that every clone already carries it and can be
        // filled by setData.
        m_ListObj.AddComponent<HavingItem>();

        int height = m_ListObj.transform.Find("ShopListItemBg").GetComponent<UISprite>().height;
        // Row pitch is the background height plus 5, so a background 100 high gives 105 between
        // rows.
        gameObject.AddComponent<AddUIGrid>().setUpVertical( height + OFFSET_Y );
        
        base.Awake();

        gameObject.AddComponent<ScrollViewAnchorSetter>();

        m_ScrollBarController = gameObject.AddComponent<ScrollBarController>();
        m_ScrollBarController.atach();
    }

    public override void createList()
    {   
        Dictionary<int,int> itemList = calvonor.SingletonMono<ServerData>.instance.userItemData.itemList;

        foreach ( KeyValuePair<int, int> item in itemList )
        {
            int key = item.Key;
            int value = item.Value;

            // setData names rows by four-digit item id, so this finds a row built on an earlier
            // call.
            Transform tmp = transform.FindChild( key.ToString("0000") );

            //既に存在する場合
            if (tmp)
            {
                //数が0の場合、隠す
                if (value == 0)
                {
                    // A count of zero hides the row but keeps it for reuse when the count rises
                    // again.
                    tmp.gameObject.SetActive( false );
                }
                else
                {
                    tmp.gameObject.SetActive( true );
                    tmp.gameObject.GetComponent<HavingItem>().setData( CATEGORY_ID, key, value );
                }
                continue;
            }

            //初生成の場合

            GameObject clone;
            clone = Instantiate(m_ListObj) as GameObject;
            clone.transform.parent = transform;
            //ワールドスケールを1にする
            clone.transform.localScale = Vector3.one;
            //数が0の場合は隠す
            clone.SetActive( value != 0 );
            //データ時セット
            clone.GetComponent<HavingItem>().setData( CATEGORY_ID, key, value );
        }

        //ディスプレイタスク用オブジェクトを見えなくする
        m_ListObj.SetActive( false );
    }

    /** 上に移動位置をリセットしてから表示する */
    public override void showList()
    {
        createList();

        m_ScrollBarController.setAnchor();

        base.showList();

        resetPosition();
    }
}
