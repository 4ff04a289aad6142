using UnityEngine;
using System.Collections.Generic;

//=========================================================
// 持っている種のリストのスクロールビュー
//=========================================================
public class SeedListController : VerticalListController
{
    private readonly int OFFSET_Y = 5;

    // 種を選ぶ画面
    private FarmSeedSelectScreen m_Screen;

    protected override void Awake()
    {
        m_ListObj = transform.FindChild("SeedListItem").gameObject;

        // The row pitch is the background height plus OFFSET_Y, as in the item list.
        int height = m_ListObj.transform.Find("SeedListItemBg").GetComponent<UISprite>().height;
        gameObject.AddComponent<AddUIGrid>().setUpVertical( height + OFFSET_Y );

        base.Awake();

        gameObject.AddComponent<ScrollViewAnchorSetter>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void initialize()
    {
        // This list sits at SelectSeed/SeedList/ScrollView under the screen.
        m_Screen = transform.parent.parent.parent.GetComponent<FarmSeedSelectScreen>();
        createList();
    }

    /// <summary>
    /// Rows are reused by name (the seed id). A count of 0 hides a row rather than destroying it.
    /// </summary>
    public override void createList()
    {
        Dictionary<int, int> seedList = calvonor.SingletonMono<ServerData>.instance.userSeedData.seedList;

        foreach ( KeyValuePair<int, int> seed in seedList )
        {
            int seedId = seed.Key;
            int count = seed.Value;

            Transform row = transform.FindChild( seedId.ToString("00000") );

            //初生成の場合
            if (!row)
            {
                GameObject clone = Instantiate(m_ListObj) as GameObject;
                clone.transform.parent = transform;
                clone.transform.localScale = Vector3.one;
                clone.name = seedId.ToString("00000");
                row = clone.transform;

                UIButton button = clone.GetComponent<UIButton>();
                EventDelegate.Set( button.onClick, () =>
                {
                    m_Screen.selectSeed( seedId );
                    CommonSEPlayer.findComponent().playTap();
                } );
            }

            //数が0の場合、隠す
            row.gameObject.SetActive( count > 0 );
            setData( row, seedId, count );
        }

        //ディスプレイタスク用オブジェクトを見えなくする
        m_ListObj.SetActive( false );
    }

    /// <summary>
    /// 種の名前、所持数、植えるのに必要な肥料と水を表示する
    /// </summary>
    private void setData( Transform i_Row, int i_SeedId, int i_Count )
    {
        FixedSeedData.Param param = calvonor.SingletonMono<FixedData>.instance.seedData.findFromSeedId( i_SeedId );

        i_Row.FindChild("SeedName").GetComponent<UILabel>().text = param.seedName;
        i_Row.FindChild("HavingSeedNum").GetComponent<UILabel>().text = i_Count.ToString();
        i_Row.FindChild("ManureNum").GetComponent<UILabel>().text = param.costManure.ToString();
        i_Row.FindChild("WaterNum").GetComponent<UILabel>().text = param.costWater.ToString();
    }

    /// <summary>
    /// 種IDの順に並べ直し、先頭に戻す
    /// </summary>
    public void sort()
    {
        // The repositioner sorts the grid rows alphabetically by name, which is the zero-padded seed id.
        resetPosition();
    }
}
