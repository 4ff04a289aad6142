/*
 * Counts the water and manure numbers in the header up from their before values to their after
 * values, over about one second each. runAddAnimation reads the Reward from BattleData, clears
 * both finished flags, finds the header and broadcasts to both coroutines. Callers poll
 * waterAnimation and manureAnimation to know when both are done. A Fire1 press or passing the cap
 * ends a count early, and in either case the after value is written at the end.
 */
using UnityEngine;
using System.Collections;

public class RewardAddAnimationController : MonoBehaviour
{
    public bool waterAnimation { get; private set; }
    public bool manureAnimation { get; private set; }

    private ResultReward.Reward reward;
    private HeaderUserStatusSetter header;
    private readonly float addTimeRate = 1.0f;

    public void runAddAnimation()
    {
        reward = BattleData.instance.reward.reward;

        waterAnimation = false;
        manureAnimation = false;

        header = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();

        BroadcastMessage("addWaterAnimation", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("addManureAnimation", SendMessageOptions.DontRequireReceiver);
    }

    public IEnumerator addWaterAnimation()
    {
        // Already at the cap: there is nothing to count, so the flag is set at once.
        if (reward.beforeWater == GlobalDefine.PLAYER_WATER_CAP)
        {
            waterAnimation = true;
            yield break;
        }

        float beforeWater = reward.beforeWater;
        float afterWater = reward.afterWater;

        float time = 0;
        int viewWater = 0;

        // Water loops until the shown number reaches afterWater, while manure below loops for a
        // fixed time. Lerp clamps t at 1, so the water count ends no later than the frame after
        // one second has passed.
        while (viewWater < afterWater)
        {
            // Example: before 100, after 150, half a second in, Lerp gives 125 and CeilToInt keeps
            // 125.
            viewWater = Mathf.CeilToInt(Mathf.Lerp(beforeWater, afterWater, time / addTimeRate));
            time += Time.deltaTime;
            if (viewWater > GlobalDefine.PLAYER_WATER_CAP)
            {
                break;
            }

            if (Input.GetButtonDown("Fire1"))
            {
                break;
            }

            header.waterNum.text = viewWater.ToString();
            yield return null;
        }
        // afterWater is a float, so this prints its float ToString, which shows whole values like
        // an integer.
        header.waterNum.text = afterWater.ToString();

        waterAnimation = true;
    }

    public IEnumerator addManureAnimation()
    {
        if (reward.beforeManure == GlobalDefine.PLAYER_MANURE_CAP)
        {
            manureAnimation = true;
            yield break;
        }

        float beforeManure = reward.beforeManure;
        float afterManure = reward.afterManure;

        float time = 0;
        int viewManure = 0;

        // Runs while less than addTimeRate seconds have passed; afterManure is written after the
        // loop even if the last frame showed less.
        while (addTimeRate > time)
        {
            viewManure = Mathf.CeilToInt(Mathf.Lerp(beforeManure, afterManure, time / addTimeRate));
            time += Time.deltaTime;
            if (viewManure > GlobalDefine.PLAYER_MANURE_CAP)
            {
                break;
            }

            if (Input.GetButtonDown("Fire1"))
            {
                break;
            }

            header.manureNum.text = viewManure.ToString();

            yield return null;
        }
        header.manureNum.text = afterManure.ToString();      
        manureAnimation = true;

        yield break;
    }
}
