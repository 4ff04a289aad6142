/*
 * Sets up an enemy unit: it marks the unit as not the player, loads its movement pattern reversed
 * end to end, and plays the enemy cutins for its native skill.
 */
using UnityEngine;
using System.Collections;

/// エネミーのバトルユニットデータ
public class BattleCharaEnemy : BattleChara
{
    /// バトルユニットのキャラ設定
    public override void setupChara()
    {
        // プレイヤーではない
        m_IsPlayer = false;

        base.setupChara();

        // カードデータがない場合。通常考えられない
        if (cardData == null)
        {
            return;
        }

        // 移動先の設定
        bool[] MOVEDATA = calvonor.SingletonMono<FixedData>.instance.moveData.findFromMoveId(cardData.param.moveId).value;
        baseMoves = new bool[MOVEDATA.Length];
        // 敵のMoveDataを左右反転をする、プレイヤーと統一する
        for (int i = 0; i < MOVEDATA.Length; i++)
        {
            // Reverses the flat pattern, so index i takes index Length-1-i. With 9 cells, cell 0
            // takes cell 8, and the grid turns end to end.
            baseMoves[i] = MOVEDATA[MOVEDATA.Length - i - 1] == true ? true : false;
        }
        moves = (bool[])baseMoves.Clone();
    }

    #region 抽象メソッドのオーバーライド

    /// バトルユニットの識別サフィックス取得
    public override string getSuffix()
    {
        return "AI";
    }

    /// アタックスキルのカットイン再生
    public override IEnumerator playCutin()
    {
        // カットインの再生
        yield return StartCoroutine(battleController.cutinAttack.runEnemy(skillNative.skillEntity, cardData.cardId));
    }

    #endregion // 抽象メソッドのオーバーライド

    /// パッシブスキルのカットイン再生
    public override IEnumerator playPassiveCutin()
    {
        // カットインの再生
        yield return StartCoroutine(battleController.cutinAttack.runPassiveEnemy(skillNative.skillEntity, cardData.cardId));
    }
}
