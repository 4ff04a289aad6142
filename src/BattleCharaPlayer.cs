/*
 * Sets up a player unit: it marks the unit as the player, copies its movement pattern as stored,
 * and handles dropping the unit on the board.
 */
using UnityEngine;
using System.Collections;

/// プレイヤーのバトルユニットデータ
public class BattleCharaPlayer : BattleChara
{
    /// バトルユニットのキャラ設定
    public override void setupChara()
    {
        // プレイヤー
        m_IsPlayer = true;

        base.setupChara();

        // カードデータがない場合。通常考えられない
        if (cardData == null)
        {
            return;
        }

        // 移動先の設定
        baseMoves = (bool[])calvonor.SingletonMono<FixedData>.instance.moveData.findFromMoveId(cardData.param.moveId).value.Clone();
        moves = (bool[])baseMoves.Clone();
    }

    #region 抽象メソッドのオーバーライド

    /// バトルユニットの識別サフィックス取得
    public override string getSuffix()
    {
        return "Player";
    }

    /// アタックスキルのカットイン再生
    public override IEnumerator playCutin()
    {
        // カットインの再生
        yield return StartCoroutine(battleController.cutinAttack.runPlayer(skillNative.skillEntity, cardData.cardId));
    }

    /// パッシブスキルのカットイン再生
    public override IEnumerator playPassiveCutin()
    {
        // カットインの再生
        yield return StartCoroutine(battleController.cutinAttack.runPassivePlayer(skillNative.skillEntity, cardData.cardId));
    }

    #endregion // 抽象メソッドのオーバーライド

    /// <summary>
    /// ハイライトの座標に設置した時の動作
    /// </summary>
    protected override void dropItemAction(GameObject obj)
    {
        if (obj == null)
        {
            // A drop on nothing, or on an object not tagged "Highlight", snaps the unit back to
            // the card position for its current slot.
            transform.localPosition = battleController.cardPos[battlePosId];
            return;
        }
        // ハイライト以外に置かれた場合
        if (obj.tag != "Highlight")
        {
            transform.localPosition = battleController.cardPos[battlePosId];
            return;
        }

        // ゲームオブジェクトの名前から場所座標を割り出して、行動を起こす
        deck.selectMove(this, int.Parse(obj.name) - 1);
    }
}
