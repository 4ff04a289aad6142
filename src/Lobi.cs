/*
 * Wraps the Lobi account and ranking API components behind one singleton and exposes each call as
 * a coroutine that callers yield on. In the Unity editor every coroutine ends at once without
 * calling the API, so no onSuccess callback runs there. The API components are fetched once at
 * singleton initialization and reused for every call. The two boolean checks go straight to
 * LobiCoreBridge instead.
 */
using System.Collections;
using UnityEngine;
using Kayac.Lobi.Data;
using Kayac.Lobi.SDK;
using calvonor;
public class Lobi : SingletonMono<Lobi>
{
    LobiGetRankingAPI m_GetRankingAPI;
    LobiSendScoreRankingAPI m_SendRankingAPI;
    LobiUserAccountAPI m_UserAccountAPI;

    protected override void initializeSingleton()
    {
        // GetComponent only searches this GameObject, so the three API components must sit beside
        // this one. If one is missing, its field stays null and its wrapper throws when first used
        // outside the editor.
        m_GetRankingAPI = GetComponent<LobiGetRankingAPI>();
        m_SendRankingAPI = GetComponent<LobiSendScoreRankingAPI>();
        m_UserAccountAPI = GetComponent<LobiUserAccountAPI>();
    }

    /// <summary>
    /// ベース名を用いたLobiの新規登録
    /// </summary>
    public IEnumerator signupWithBaseName(string baseName, string lobiExId, string lobiIv)
    {
        //エディタだと動かないのでスキップ
        if (Application.isEditor)
        {
            // yield break ends the coroutine at once, so a caller yielding on it gets no result
            // and no callback fires.
            yield break;
        }

        // StartCoroutine runs the API call on this MonoBehaviour, and yielding on it makes the
        // caller wait until that coroutine finishes. Disabling or destroying this object stops it.
        yield return StartCoroutine(m_UserAccountAPI.signupWithBaseName(baseName, lobiExId, lobiIv));
    }

    /// <summary>
    /// Lobiの再登録
    /// </summary>
    public IEnumerator updateExId(string lobiExId, string lobiIv)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_UserAccountAPI.updateExId(lobiExId, lobiIv));
    }

    /// <summary>
    /// Lobiのユーザー名更新
    /// </summary>
    public IEnumerator updateUserName(string newName)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_UserAccountAPI.updateUserName(newName));
    }

    /// <summary>
    /// スコアを送る
    /// </summary>
    public IEnumerator sendScore(
        string rankingId,
        long score,
        System.Action<RankingScoreResponseData> onSuccess)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_SendRankingAPI.sendRankingMaxScore(rankingId, score, onSuccess));
    }

    /// <summary>
    /// 今日のランキング情報を取得する
    /// </summary>
    public IEnumerator getRankingToday(string rankingId, System.Func<RankingResponceData, IEnumerator> onSuccess)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_GetRankingAPI.getToday(rankingId, onSuccess));
    }

    /// <summary>
    /// 今週のランキング情報を取得する
    /// </summary>
    public IEnumerator getRankingThisWeek(string rankingId, System.Func<RankingResponceData, IEnumerator> onSuccess)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_GetRankingAPI.getThisWeek(rankingId, onSuccess));
    }

    /// <summary>
    /// Same as the two-argument overload, but isIcon is passed on unchanged to getThisWeek.
    /// </summary>
    public IEnumerator getRankingThisWeek(string rankingId, System.Func<RankingResponceData, IEnumerator> onSuccess, bool isIcon)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_GetRankingAPI.getThisWeek(rankingId, onSuccess, isIcon));
    }

    /// <summary>
    /// 前回のランキング情報を取得する
    /// </summary>
    public IEnumerator getRankingLastWeek(string rankingId, System.Func<RankingResponceData, IEnumerator> onSuccess)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_GetRankingAPI.getLastWeek(rankingId, onSuccess));
    }

    /// <summary>
    /// Passes isIcon unchanged to getLastWeek, as the getRankingThisWeek overload does.
    /// </summary>
    public IEnumerator getRankingLastWeek(string rankingId, System.Func<RankingResponceData, IEnumerator> onSuccess, bool isIcon)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_GetRankingAPI.getLastWeek(rankingId, onSuccess, isIcon));
    }
    /// <summary>
    /// オールタイムのランキング情報を取得する
    /// </summary>
    public IEnumerator getAll(string rankingId, System.Func<RankingResponceData, IEnumerator> onSuccess)
    {
        //エディタだと使わない
        if (Application.isEditor)
        {
            yield break;
        }

        yield return StartCoroutine(m_GetRankingAPI.getAll(rankingId, onSuccess));
    }

    public bool pushDialogDispose
    {
        get
        {
            // True only when the shared server error dialog is in the DISPOSE state; no Lobi API
            // is involved.
            return Dialog.instance.serverErrorDialog.state == ServerConnectionErrorDialog.State.DISPOSE;
        }
    }

    /// <summary>
    /// サインイン済みか
    /// </summary>
    /// <returns>true: サインイン済み, false: 未サインイン</returns>
    public bool isSignedIn()
    {
        // Answered synchronously by LobiCoreBridge, so unlike the coroutines this check is not
        // skipped in the editor.
        return LobiCoreBridge.IsSignedIn();
    }

    /// <summary>
    /// LobiExIDの使用確認
    /// </summary>
    /// <returns>true :使用済み, false : 未使用</returns>
    public bool hasExIdUser()
    {
	    // Also a direct synchronous bridge call with no editor check.
	    return LobiCoreBridge.HasExIdUser();
    }
}
