/*
 * Turn indicator that slides in and out with legacy Animation clips while keeping an LWF effect
 * pinned to an anchor child. Start picks the clips by side and shows the fully-out pose.
 * playFrameIn sets the status frame and marks isFadeIn while sliding in. playFrameOut slides out,
 * resets the status frame and ends the effect. Both coroutines repeat the reposition once after
 * the clip stops.
 */
using System.Collections;
using UnityEngine;

public class BattleTurnIcon : MonoBehaviour
{
    private Animation moveAnimation;
    private Transform charaAnchor;
    private BattleEffectSimple turnIcon;

    public bool isPlayer;

    public bool isFadeIn;

    private BattleFieldController battleController;
    private string frameIn;
    private string frameOut;

    private void Awake()
    {
        moveAnimation = GetComponent<Animation>();
        charaAnchor = transform.Find("TurnIconChara");
        battleController = GameObject.Find("60_Battle").GetComponent<BattleFieldController>();
    }

    private void Start()
    {
        frameIn = isPlayer ? "BattlePlayerTurnIconIn" : "BattleEnemyTurnIconIn";
        frameOut = isPlayer ? "BattlePlayerTurnIconOut" : "BattleEnemyTurnIconOut";

        string effectName = isPlayer ? "TurnIconPlayer" : "TurnIconEnemy";
        turnIcon = GameObject.Find(effectName).GetComponent<BattleEffectSimple>();

        turnIcon.load();
        turnIcon.setInteractive(false);

        moveAnimation.Play(frameOut);
        // Jumping to the clip's length puts the icon immediately in its fully-out pose.
        moveAnimation[frameOut].time = GetComponent<Animation>()[frameOut].length;

        isFadeIn = false;
    }

    public IEnumerator playFrameIn(int state)
    {
        moveAnimation.Play(frameIn);

        // Status frames are offset by 2: state 0 shows frame 2 and state 1 shows frame 3.
        turnIcon.GotoAndStopMovie("TurnStatus", state + 2, false);
        turnIcon.play();

        isFadeIn = true;

        while (moveAnimation.isPlaying)
        {
            var iconPos = battleController.transform.InverseTransformPoint(charaAnchor.position);
            turnIcon.repositionMoveToLwf(iconPos.x, iconPos.y);
            yield return 0;
        }

        {
            // One more reposition after the clip stops, so the effect matches the final pose.
            var iconPos = battleController.transform.InverseTransformPoint(charaAnchor.position);
            turnIcon.repositionMoveToLwf(iconPos.x, iconPos.y);
        }

        isFadeIn = false;
    }

    public IEnumerator playFrameOut()
    {
        moveAnimation.Play(frameOut);

        while (moveAnimation.isPlaying)
        {
            var iconPos = battleController.transform.InverseTransformPoint(charaAnchor.position);
            turnIcon.repositionMoveToLwf(iconPos.x, iconPos.y);
            yield return 0;
        }

        {
            var iconPos = battleController.transform.InverseTransformPoint(charaAnchor.position);
            turnIcon.repositionMoveToLwf(iconPos.x, iconPos.y);
        }

        // Resets the status movie to frame 1 before ending the effect.
        turnIcon.GotoAndStopMovie("TurnStatus", 1, false);
        turnIcon.end();
    }
}
