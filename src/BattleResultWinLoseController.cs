/*
 * Runs the win/lose phase of the battle result. Awake attaches message and leader cut-in
 * components to scene objects, then hides every result message and the gauge. setUp prepares both
 * cut-ins and binds the Next button. playWinLose shows the message that matches the stored battle
 * result and then waits, frame by frame, for a Next press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResultWinLoseController : MonoBehaviour
{
    /// <summary>
    /// MessageWin/MessageLose.
    /// </summary>
    public BattleResultMessage msgWin;
    public BattleResultMessage msgLose;

    /// <summary>
    /// Cleared at the start of the wait in playWinLose and set by onButtonNextWinLose.
    /// </summary>
    private bool m_ButtonNext;

    /// <summary>
    /// WinLoseNextButton.
    /// </summary>
    public UIButton m_NextButton;

    /// <summary>
    /// WinLoseCutterPrefab.
    /// </summary>
    public BattleResultLeaderCutin m_PlayerCutin;
    public BattleResultLeaderCutin m_EnemyCutin;

    void Awake()
    {
        // Message
        msgWin = GameObject.Find("MessageWin").AddComponent<BattleResultMessage>();
        // Hidden right away; playWin or playLose later activates the one that matches the result.
        msgWin.gameObject.SetActive(false);

        msgLose = GameObject.Find("MessageLose").AddComponent<BattleResultMessage>();
        msgLose.gameObject.SetActive(false);

        // Cutin
        m_PlayerCutin = GameObject.Find("ResultBattlePlayerCutin").AddComponent<BattleResultLeaderCutin>();
        m_PlayerCutin.isPlayerSide = true;
        m_EnemyCutin = GameObject.Find("ResultBattleEnemyCutin").AddComponent<BattleResultLeaderCutin>();
        m_EnemyCutin.isPlayerSide = false;

        // NextButton
        m_NextButton = transform.Find("ResultBattle/Next").GetComponent<UIButton>();

        // Status
        GameObject.Find("MessageDraw").SetActive(false);
        // These objects, and MessageDraw above, must exist and be active when Awake runs, because
        // GameObject.Find returns null for inactive or missing objects.
        GameObject.Find("MessagePerfectLose").SetActive(false);
        GameObject.Find("MessagePerfectWin").SetActive(false);
        GameObject.Find("MessageWithdraw").SetActive(false);
        GameObject.Find("ResultBattleGauge").SetActive(false);
    }

    /// <summary>
    /// Setup.
    /// </summary>
    public void setUp()
    {
        // cutin setup.
        m_PlayerCutin.setupCutin();
        m_EnemyCutin.setupCutin();

        // NextButton
        EventDelegate.Set(m_NextButton.onClick, onButtonNextWinLose);

    }

    /// <summary>
    /// Play results animation.
    /// </summary>
    /// <returns></returns>
    public IEnumerator playWinLose()
    {
        var result = BattleData.instance.battleResult;

        // LOSE shows the lose message and DRAW shows nothing. Every other result, including WIN
        // and ESCAPE, shows the win message.
        switch (result)
        {
            case BattleDefine.Result.LOSE:
                this.playLose();
                break;

            case BattleDefine.Result.DRAW:
                break;

            default:
                this.playWin();
                break;
        }
        // Cleared just before waiting, so a press made before this phase is not counted.
        m_ButtonNext = false;
        while (m_ButtonNext == false)
        {
            yield return null;
        }
    }

    private void playWin()
    {
        msgWin.gameObject.SetActive(true);

    }

    private void playLose()
    {
        msgLose.gameObject.SetActive(true);
    }

    /// <summary>
    /// WinLose PushNext.
    /// </summary>
    public void onButtonNextWinLose()
    {
        m_ButtonNext = true;
    }

}
