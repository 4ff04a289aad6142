/*
 * Builds the recovery slot list by cloning a template item once for each slot the player owns. The
 * clones are stacked vertically with a 5-unit gap, and each is bound to the owning recovery screen
 * and its slot index.
 */
using UnityEngine;

//=========================================================
// 回復スロット一覧のスクロールビュー
//=========================================================
public class RecoverySlotListController : VerticalListController
{
    private readonly int OFFSET_Y = 5;

    protected override void Awake()
    {
        m_ListObj = transform.FindChild("RecoverySlotItem").gameObject;

        // The row pitch is the item background's height plus OFFSET_Y; for example, a height of
        // 100 gives 105.
        int height = m_ListObj.transform.Find("RecoverySlotItemBg").GetComponent<UISprite>().height;
        gameObject.AddComponent<AddUIGrid>().setUpVertical( height + OFFSET_Y );

        base.Awake();
    }

    /// <summary>
    /// 持っているスロットの数だけ回復スロットを作る
    /// </summary>
    public void initialize()
    {
        // This list sits at SelectSlotList/SlotList/ScrollView under the screen.
        FarmRecoveryTopScreen screen = transform.parent.parent.parent.GetComponent<FarmRecoveryTopScreen>();
        int slotCap = calvonor.SingletonMono<ServerData>.instance.userData.recoverySlotCap;

        for ( int slotId = 0; slotId < slotCap; slotId++ )
        {
            GameObject clone = Instantiate(m_ListObj) as GameObject;
            clone.transform.parent = transform;
            clone.transform.localScale = Vector3.one;
            // Names are zero-padded, so slot 3 becomes "03".
            clone.name = slotId.ToString("00");
            clone.SetActive( true );
            clone.AddComponent<RecoverySlotObject>().initialize( screen, slotId );
        }

        // The template stays under the list but hidden, so only the clones show as slots.
        m_ListObj.SetActive( false );
        resetPosition();
    }
}
