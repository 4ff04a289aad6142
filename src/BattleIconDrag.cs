/*
 * Makes a character card's icon draggable on the battle field through NGUI's UIDragDropItem,
 * moving the grandparent object that holds the BattleChara rather than the icon. A press starts
 * the drag at once, highlights the character and runs updatePostion. Each frame, that coroutine
 * eases the moved transform toward the pointer. When the pointer hovers a slot within snap
 * distance, the transform eases toward that slot instead. On release, the drop surface goes to
 * BattleChara.dropItem and depth, moved transform and scale are restored. The mIsStop flag ends
 * the follow coroutine.
 */
using UnityEngine;
using System.Collections;

public class BattleIconDrag : UIDragDropItem
{
    private bool m_IsDrag;

    public ThumbDepthController m_DepthController;

    public Color m_DisabledColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    public BattleChara m_Chara;

    private Vector3 m_TargetPos;

    private AudioPlayer m_AudioPlayer;

    protected override void Start()
    {
        base.Start();
        // The BattleChara is expected two levels above the icon.
        m_Chara = transform.parent.parent.GetComponent<BattleChara>();

        //ドラッグを即時に開始させたいので、ここは 0 で。
        pressAndHoldDelay = 0.0f;

        m_AudioPlayer = AudioPlayer.findComponent();
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();

        // Raises the depth for the drag; OnDragDropRelease subtracts the same amount, so the two
        // calls must stay paired.
        m_DepthController.addDepth(BattleDefine.DRAG_ITEM_DEPTH);

        m_IsDrag = true;
        transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        //このスクリプトを持ち出す場合には親の親に動かして欲しいのでtransformを差し変えます。
        mTrans = transform.parent.parent;
        m_AudioPlayer.playSE("se_battle_hold", false);
    }

    /// <summary>
    /// Left empty so that position is driven only by updatePostion's easing.
    /// </summary>
    protected override void OnDragDropMove(Vector3 delta)
    {
        //すでに parent.parent に移動済みだと、二重に移動計算が走っていまう。
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);

        m_DepthController.addDepth(-BattleDefine.DRAG_ITEM_DEPTH);

        m_Chara.dropItem(surface);

        // Points the base class back at the icon itself once the grandparent has been dropped.
        mTrans = transform;
        m_IsDrag = false;

        // Clearing the flag lets the updatePostion loop exit on its next frame.
        mIsStop = false;

        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_AudioPlayer.playSE("se_battle_moved", false);
    }

    /// <summary>
    /// アイコンのドラッグを許可するか否か
    /// </summary>
    /// <param name="value"></param>
    public void setDragEnabled(bool value)
    {
        enabled = value;
    }

    protected override void OnPressAction()
    {
        // setDragEnabled toggles enabled, so a disabled icon ignores presses and releases.
        if (!enabled) return;

        OnDragStart();
        mIsStop = true;

        m_Chara.showHighlight();

        // Runs every frame until mIsStop is cleared, either here on release or in
        // OnDragDropRelease.
        StartCoroutine(updatePostion());
    }

    protected override void OnReleaseAction()
    {
        if (!enabled) return;

        if (m_IsDrag)
        {
            OnDragEnd();
        }
        mIsStop = false;
    }

    protected IEnumerator updatePostion()
    {
        while (mIsStop)
        {
            float baseRate = checkPosition() ? BattleDefine.SNAP_IN_RATE : BattleDefine.SNAP_DRAG_RATE;
            // Frame-rate independent smoothing. At 30 fps the exponent is 1, so each frame closes
            // a fraction of 1 - baseRate of the gap. With baseRate 0.5 at 60 fps, rate is about
            // 0.707 per frame, and two frames leave 0.5 of the gap, the same as one frame at 30
            // fps.
            float rate = Mathf.Pow(baseRate, Time.deltaTime * 30f);
            mTrans.localPosition = Vector3.Lerp(mTrans.localPosition, m_TargetPos, 1.0f - rate);
            yield return 0;
        }
    }

    /// <summary>
    /// 位置をチェックし、Snap して良い座標まで来ているかどうか判定して返す
    /// </summary>
    /// <returns></returns>
    private bool checkPosition()
    {
        // The pointer position in the controller's local space is the default target whenever no
        // slot snaps.
        Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);

        pos = m_Chara.battleController.transform.InverseTransformPoint(pos);
        m_TargetPos = pos;
        GameObject hoverObj = UICamera.hoveredObject;

        if (hoverObj == null)
        {
            return false;
        }

        if (hoverObj.tag != "Highlight" && hoverObj.tag != "CharaAnchor")
        {
            return false;
        }

        // The hovered object's name must parse as a 1-based slot number, so "3" maps to
        // cardPos[2]; a non-numeric name makes int.Parse throw.
        int index = int.Parse(hoverObj.name) - 1;
        Vector3 anchorPos = m_Chara.battleController.cardPos[index];
        float distance = Vector3.Distance(pos, anchorPos);

        // Snapping only occurs within SNAP_DISTANCE of the slot; farther away, the target stays at
        // the pointer.
        if (distance < BattleDefine.SNAP_DISTANCE)
        {
            m_TargetPos = anchorPos;
            return true;
        }

        return false;
    }

    private void moveToTouchPos()
    {
        Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        mTrans.position = new Vector3(pos.x, pos.y);
    }
}
