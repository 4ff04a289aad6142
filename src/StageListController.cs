/*
 * Builds and shows one vertical list of stage items for each stage table name, kept under a child
 * object that carries that table's name. createList clones a hidden template item for each stage
 * entry in the table. It names each clone by its zero-padded stage id and attaches a repositioner
 * that sorts the items in descending name order. A later call with the same table name only
 * reactivates the existing child. setupList only reactivates a child that is already built, and
 * updateStageList refreshes each item's state. The current area object is shared state that
 * OnEnable and OnDisable show and hide along with this controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// ワールド内のステージリスト
// ステージテーブルを基準にしてリストを生成
// リスト生成はコード側
public class StageListController : VerticalListController {

    
    public GameObject m_StageRoot;
    GameObject m_AreaObj;

    
    string m_StageTableName;

    public string stageTableName
    {
        get { return m_StageTableName; }
        set { m_StageTableName = value; }
    }


    
    private UIPanel m_Panel;



    /// <summary>
    /// Reversing the arguments gives descending order. Because the names are four-digit zero-padded
    /// ids, text order matches number order, so "0012" sorts before "0003".
    /// </summary>
    public int SortByDescName(Transform a, Transform b) { return string.Compare(b.name, a.name); }

    protected override void Awake()
    {
        m_ListObj = this.transform.FindChild("Items/Item/StageListItem").gameObject;
        m_ListObj.AddComponent<StageListItem>();

        m_StageRoot = new GameObject("StageRoot");
        m_StageRoot.transform.parent = transform;
        m_StageRoot.transform.localScale = Vector3.one;
        m_StageRoot.transform.localPosition = Vector3.zero;

        UIGrid grid = m_StageRoot.AddComponent<UIGrid>();
		// The grid template is inactive, so the clones made from it in createList start inactive
		// as well.
		m_StageRoot.SetActive( false );
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.cellHeight = 130f;
        grid.cellWidth = 0f;


        m_Panel = GetComponent<UIPanel>();
        m_Panel.depth = 3;

        base.Awake();
    }

    void OnEnable()
    {
        if (m_AreaObj != null)
        {
            m_AreaObj.SetActive(true);
        }
    }

    void Start ()
    {
        resetPosition();
    }

    void OnDisable()
    {
        if (m_AreaObj != null)
        {
            m_AreaObj.SetActive(false);
        }
    }


    public void setupList()
    {
        string stageTableKey = m_StageTableName;

        // Does nothing when no child with this table name exists yet, so createList has to build
        // it first.
        Transform trans = transform.Find(stageTableKey);
        if (trans)
        {
            trans.gameObject.SetActive( true );
            m_AreaObj = trans.gameObject;

            resetPosition();
            return;
        }
    }

    // テーブル名でリスト生成
    public override void createList()
    {
        string stageTableKey = m_StageTableName;

        Transform trans = transform.Find(stageTableKey);
        if (trans)
        {
            trans.gameObject.SetActive( true );
            m_AreaObj = trans.gameObject;

            resetPosition();
            return;
        }


        // Clones the grid template so each table gets its own grid, which later calls find by this
        // name.
        m_AreaObj = Instantiate(m_StageRoot) as GameObject;
        m_AreaObj.name = stageTableKey;

        m_AreaObj.transform.parent = transform;
        m_AreaObj.transform.localScale = Vector3.one;
        m_AreaObj.transform.localPosition = Vector3.zero;

        FixedBattleStageData fixdat = FixedData.instance.getAllStageData();
        try
        {
            List<FixedBattleStageData.Param> worldParam = fixdat.findFromStageTableName( m_StageTableName ).list;

            foreach (FixedBattleStageData.Param param in worldParam)
            {
                //生成済みなら処理を飛ばす
                string stageKey = param.stageId.ToString( "0000" );
                Transform tmpTrans = transform.FindChild(stageKey);
                if (tmpTrans)
                {
                    continue;
                }

                //生成して設定
                GameObject go = UnityEngine.Object.Instantiate(m_ListObj) as GameObject;
				
                go.transform.parent = m_AreaObj.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.SetActive(true);
                
				// Stage id 7 becomes "0007", and this name is what SortByDescName compares.
				go.name = stageKey;

                StageListItem item = go.GetComponent<StageListItem>();
                item.initialize();
                item.setData( param );

            }
        }
        catch (UnityException e)
        {
            Debug.LogError(e);
        }


        ScrollViewRepositioner reposition = m_AreaObj.AddComponent<ScrollViewRepositioner>();
        reposition.setCustomSort( SortByDescName );


        resetPosition();

        
        // The template and the new area are hidden after building. The area is shown again by
        // setupList, by a later createList or by OnEnable.
        m_ListObj.SetActive(false);
        m_AreaObj.SetActive(false);
    }

    // ステージ情報を更新
    public void updateStageList()
    {
        string stageTableKey = m_StageTableName;

        Transform trans = transform.Find(stageTableKey);
        if (trans == null)
        {
            return;
        }

        // Without its includeInactive flag, GetComponentsInChildren skips inactive objects, so
        // items are refreshed only while this area is active.
        StageListItem[] sliArray = trans.GetComponentsInChildren<StageListItem>();
        foreach (StageListItem sli in sliArray)
        {
            sli.updateStageState();
        }

    }


}
