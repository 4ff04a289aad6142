/*
 * Selects characters from a 3x3 window around a pivot slot using m_TargetSwitch, a nine-entry
 * on/off pattern indexed row by row as flag_index = y * 3 + x. The pattern is turned before use.
 * It stays as it is for a player actor and is turned half a turn for an enemy actor. With
 * m_IsLookAtAttackTarget it is instead rotated to the direction from the actor toward its deck's
 * target slot, as found by checkDir. createList then keeps each window cell whose turned entry is
 * on and which passes the alive and same-side checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiCircleSelect : TargetSelectBase
{
    /// <summary>
    /// Read as three rows of three; entry 4 is the pivot cell itself.
    /// </summary>
    public bool[] m_TargetSwitch = new bool[9];

    // 基準
    public bool m_IsAttackTargetPivot = false;

    // 向きに合わせて変える
    public bool m_IsLookAtAttackTarget = false;

    public bool m_IsAlive;

    // すごい敵の効果条件。
    public bool m_IsOnlyActorSide = false;


    private int m_TargetIndex;
    private List<BattleChara> m_TargetList;

    private enum eDir
    {
        NONE,
        RIGHT,
        LEFT,
        TOP,
        TOP_RIGHT,
        TOP_LEFT,
        BOTTOM,
        BOTTOM_RIGHT,
        BOTTOM_LEFT,
    }


    protected override void Start()
    {
        base.Start();

        m_TargetList = new List<BattleChara>();
    }


    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }


    public override IEnumerator select()
    {
        m_TargetIndex = (m_IsAttackTargetPivot) ? skill.actor.deck.targetIndex : skill.actor.battlePosId;

        createList();

        yield break;
    }


    /// <summary>
    /// Lets a caller supply the pivot slot directly instead of deriving it from the actor.
    /// </summary>
    public IEnumerator select(int index)
    {
        m_TargetIndex = index;

        createList();

        yield break;
    }


    private void createList()
    {
        m_TargetList.Clear();

        bool[] check_list = getCheckList();

        int range_min = 0;
        int range_max = BattleDefine.LINE_CHARA_NUM;

        // The pivot's column within its line trims the window's x=0 column or its last x column
        // when the pivot sits at an edge of the line.
        int type = m_TargetIndex % BattleDefine.LINE_CHARA_NUM;
        if (type <= 0)
        {
            range_min++;
        }
        else if (type >= BattleDefine.LINE_CHARA_NUM - 1)
        {
            range_max--;
        }
        for (int y = 0; y < 3; ++y)
        {
            for (int x = range_min; x < range_max; ++x)
            {
                int flag_index      = y * 3 + x;
                int target_index    = m_TargetIndex + flag_index - 4;
                if ((target_index < 0) || (BattleDefine.FIELD_SIZE <= target_index)) continue;

                BattleChara chara = battleController.getExistCardData(target_index);
                if (m_IsAlive && (!chara.isAlive)) continue;
                if (m_IsOnlyActorSide && (chara.isPlayer != skill.actor.isPlayer)) continue;

                if (check_list[flag_index])
                {
                    m_TargetList.Add(chara);
                }
            }
        }
    }


    private bool[] getCheckList()
    {
        if (!m_IsLookAtAttackTarget)
        {
            // Without facing, an enemy actor sees the pattern reversed, which is a half turn of
            // the 3x3 grid.
            return (skill.actor.isPlayer)? m_TargetSwitch: getBottom();
        }

        eDir dir = checkDir();

        switch (dir)
        {
            case eDir.RIGHT: return getRight(); 
            case eDir.LEFT: return getLeft(); 
            case eDir.TOP: return m_TargetSwitch;
            case eDir.BOTTOM: return getBottom(); 
            case eDir.TOP_RIGHT: return getTopRight();
            case eDir.TOP_LEFT: return getTopLeft();
            case eDir.BOTTOM_RIGHT: return getBottomRight();
            case eDir.BOTTOM_LEFT: return getBottomLeft(); 
        }

        // Reached for eDir.NONE, when the actor and the target share a slot; the pattern is kept
        // unturned.
        return m_TargetSwitch;
    }


    private bool[] getBottom()
    {
        bool[] bottom = new bool[m_TargetSwitch.Length];
        for(int i = 0; i < m_TargetSwitch.Length; ++i)
        {
            // Reversing a row-major 3x3 array is a half turn: entry 0 swaps with 8, entry 1 with
            // 7, and the centre 4 stays put.
            bottom[i]   = m_TargetSwitch[(m_TargetSwitch.Length-1)-i];
        }
        
        return bottom; 
    }


    private bool[] getRight()
    {
        bool[] right    = new bool[m_TargetSwitch.Length];

        int line        = 2;
        int next        = line;
        for(int i = 0; i < m_TargetSwitch.Length; ++i)
        {
            // Walks the columns from right to left, writing each source row top to bottom, which
            // is a quarter turn clockwise: source 0, 1, 2 go to 2, 5, 8, then 3, 4, 5 go to 1, 4,
            // 7.
            right[next]             = m_TargetSwitch[i];
            next    += 3;

            if(next > 8)
            {
                line -= 1;
                next = line;
            }
        }
    
        return right; 
    }


    private bool[] getLeft()
    {
        bool[] left     = new bool[m_TargetSwitch.Length];

        int line        = 6;
        int next        = line;
        for (int i = 0; i < m_TargetSwitch.Length; ++i)
        {
            // The mirror of getRight: source 0, 1, 2 go to 6, 3, 0, so the pattern turns a quarter
            // counter-clockwise.
            left[next]             = m_TargetSwitch[i];
            next -= 3;

            if (next < 0)
            {
                line += 1;
                next = line;
            }
        }

        return left; 
    }


    private bool[] getTopRight()
    { 
        bool[] top_right    = new bool[m_TargetSwitch.Length];
        // Shifts the outer ring of eight cells one step clockwise around the fixed centre: the
        // value at 0 moves to 1, 1 moves to 2, and 2 moves to 5.
        top_right[0]        = m_TargetSwitch[3];
        top_right[1]        = m_TargetSwitch[0];
        top_right[2]        = m_TargetSwitch[1];
        top_right[3]        = m_TargetSwitch[6];
        top_right[4]        = m_TargetSwitch[4];
        top_right[5]        = m_TargetSwitch[2];
        top_right[6]        = m_TargetSwitch[7];
        top_right[7]        = m_TargetSwitch[8];
        top_right[8]        = m_TargetSwitch[5];

        return top_right;
    }


    private bool[] getTopLeft()
    { 
        bool[] top_left = new bool[m_TargetSwitch.Length];
        // Shifts the outer ring one step counter-clockwise: the value at 1 moves to 0, 0 moves to
        // 3, and 3 moves to 6.
        top_left[0]     = m_TargetSwitch[1];
        top_left[1]     = m_TargetSwitch[2];
        top_left[2]     = m_TargetSwitch[5];
        top_left[3]     = m_TargetSwitch[0];
        top_left[4]     = m_TargetSwitch[4];
        top_left[5]     = m_TargetSwitch[8];
        top_left[6]     = m_TargetSwitch[3];
        top_left[7]     = m_TargetSwitch[6];
        top_left[8]     = m_TargetSwitch[7];
      
        return top_left;
    }


        private bool[] getBottomRight()
    { 
        bool[] bottom_right = new bool[m_TargetSwitch.Length];
        // Shifts the outer ring three steps clockwise: the value at 0 moves to 5, and 7 moves to
        // 0.
        bottom_right[0]     = m_TargetSwitch[7];
        bottom_right[1]     = m_TargetSwitch[6];
        bottom_right[2]     = m_TargetSwitch[3];
        bottom_right[3]     = m_TargetSwitch[8];
        bottom_right[4]     = m_TargetSwitch[4];
        bottom_right[5]     = m_TargetSwitch[0];
        bottom_right[6]     = m_TargetSwitch[5];
        bottom_right[7]     = m_TargetSwitch[2];
        bottom_right[8]     = m_TargetSwitch[1];
    
        return bottom_right;
    }


    private bool[] getBottomLeft()
    { 
       bool[] bottom_left = new bool[m_TargetSwitch.Length];
        // Shifts the outer ring three steps counter-clockwise: the value at 0 moves to 7, and 5
        // moves to 0.
        bottom_left[0]     = m_TargetSwitch[5];
        bottom_left[1]     = m_TargetSwitch[8];
        bottom_left[2]     = m_TargetSwitch[7];
        bottom_left[3]     = m_TargetSwitch[2];
        bottom_left[4]     = m_TargetSwitch[4];
        bottom_left[5]     = m_TargetSwitch[6];
        bottom_left[6]     = m_TargetSwitch[1];
        bottom_left[7]     = m_TargetSwitch[0];
        bottom_left[8]     = m_TargetSwitch[3];
      
        return bottom_left;
    }


    private eDir checkDir()
    {
        int a = skill.actor.battlePosId;
        int t = skill.actor.deck.targetIndex;

        int A;
        int T;
        int Think;

        // Comparing rows gives 3 when the actor's row index is greater than the target's and 6
        // when it is smaller. Comparing columns then adds 1 or 2, and the sum is cast to eDir. For
        // actor slot 4 and target 8, rows 1 < 2 give 6 and columns 1 < 2 add 1, so the result is
        // 7, BOTTOM_RIGHT.
        T = t / 3;
        A = a / 3;
        if (A > T)
        { // 下
            Think = 3;
        }
        else if (A < T)
        { // 上
            Think = 6;
        }
        else
        { // 同じ
            Think = 0;
        }

        T = t % 3;
        A = a % 3;
        if (A < T)
        { // 右
            Think += 1;
        }
        else if (A > T)
        { // 左
            Think += 2;
        }

        return ((eDir)Think);
    }
}
