/*
 * Fetches one ranking period through the Lobi native bridge and passes the parsed result to a
 * caller coroutine. Each public get method only picks a RankingRange and whether to show the
 * connecting icon, then runs getRankingImpl. That coroutine sends the request and polls the state
 * each frame. The native reply arrives in onGetRanking, which stores response and sets DONE on
 * status "0", or starts the error dialog otherwise. A RETRY state resends the identical request,
 * and DISPOSE ends the coroutine without calling onSuccess.
 */
using System;
using System.Collections;
using Kayac.Lobi.Data;
using Kayac.Lobi.SDK;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランキング情報を取得するAPI
/// </summary>
public class LobiGetRankingAPI : LobiAPIWrapper
{
		/// <summary>
		/// ネイティブから返却されるランキング情報
		/// </summary>
		private RankingResponceData response;

		public LobiGetRankingAPI()
		{
		}

		/// <summary>
		/// ランキング情報取得( 本日 )
		/// </summary>
		/// <param name="rankingId">ランキングID</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		public IEnumerator getToday(string rankingId, Func<RankingResponceData, IEnumerator> onSuccess)
		{
				yield return StartCoroutine(getRankingImpl(rankingId, LobiRankingAPIBridge.RankingRange.Today, onSuccess, true));
		}

		/// <summary>
		/// ランキング情報取得( 今週 )
		/// </summary>
		/// <param name="rankingId">ランキングID</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		public IEnumerator getThisWeek(string rankingId, Func<RankingResponceData, IEnumerator> onSuccess)
		{
				yield return StartCoroutine(getRankingImpl(rankingId, LobiRankingAPIBridge.RankingRange.Week, onSuccess, true));
		}

		/// <summary>
		/// ランキング情報取得( 今週 )
		/// </summary>
		/// <param name="rankingId">ランキングID</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		/// <param name="isIcon">コネクティングアイコンを描画するか</param>
		public IEnumerator getThisWeek(string rankingId, Func<RankingResponceData, IEnumerator> onSuccess, bool isIcon)
		{
			yield return StartCoroutine(getRankingImpl(rankingId, LobiRankingAPIBridge.RankingRange.Week, onSuccess, isIcon));
		}

		/// <summary>
		/// ランキング情報取得( 先週 )
		/// </summary>
		/// <param name="rankingId">ランキングID</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		public IEnumerator getLastWeek(string rankingId, Func<RankingResponceData, IEnumerator> onSuccess)
		{
				yield return StartCoroutine(getRankingImpl(rankingId, LobiRankingAPIBridge.RankingRange.LastWeek, onSuccess, true));
		}

		/// <summary>
		/// ランキング情報取得( 先週 )
		/// </summary>
		/// <param name="rankingId">ランキングID</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		/// <param name="isIcon">コネクティングアイコンを描画するか</param>
		public IEnumerator getLastWeek(string rankingId, Func<RankingResponceData, IEnumerator> onSuccess, bool isIcon)
		{
			yield return StartCoroutine(getRankingImpl(rankingId, LobiRankingAPIBridge.RankingRange.LastWeek, onSuccess, isIcon));
		}

		/// <summary>
		/// ランキング情報取得( 全て )
		/// </summary>
		/// <param name="rankingId">ランキングID</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		public IEnumerator getAll(string rankingId, Func<RankingResponceData, IEnumerator> onSuccess)
		{
				yield return StartCoroutine(getRankingImpl(rankingId, LobiRankingAPIBridge.RankingRange.All, onSuccess, true));
		}

		private IEnumerator getRankingImpl(string rankingId, LobiRankingAPIBridge.RankingRange range, Func<RankingResponceData, IEnumerator> onSuccess, bool isIcon = true)
		{
			// When not signed in, ends at once: no request is sent, no icon is shown and onSuccess
			// is never called.
			if (!LobiCoreBridge.IsSignedIn()) {
				yield break;
			}
			if (isIcon) {
				// コネクティングアイコン表示
				yield return StartCoroutine(showConnectingIcon(false));
			}

				resetDialogState();

				// Passes this object's name and the string "onGetRanking" as the reply target, so
				// both must match the callback method below.
				LobiRankingAPIBridge.GetRanking(
						this.name, "onGetRanking", 
						rankingId, 
						range, 
						LobiRankingAPIBridge.RankingCursorOrigin.Self, 
						1, 1
				);

				m_State = State.WAIT;

				// The exit test reads state while the branches read m_State. After a non-zero
				// status, the loop keeps waiting until m_State becomes RETRY or DISPOSE, which
				// this class never sets itself.
				while (state != State.DONE) {
						if (m_State == State.WAIT) {
								yield return 0;
						}
					
						if (m_State == State.RETRY) {
							// The icon is shown again before resending, and the retry reuses the
							// same rankingId and range.
							if (isIcon) {
							// コネクティングアイコンの表示再開
							yield return StartCoroutine(showConnectingIcon(false));
							}
							// リトライ
							LobiRankingAPIBridge.GetRanking(
								this.name, "onGetRanking", 
								rankingId, 
								range, 
								LobiRankingAPIBridge.RankingCursorOrigin.Self, 
								1, 1
							);
							
							m_State = State.WAIT;
						} else if (m_State == State.DISPOSE) {
								// Ends here, so on this path the icon is not hidden and onSuccess
								// is not called.
								dispose();
								yield break;
						}
				}

				if (onSuccess != null) {
						// Waits for the caller's coroutine to finish before the icon is hidden.
						yield return StartCoroutine(onSuccess(response));
				}

			if (isIcon) {
				//コネクティングアイコン停止
				yield return StartCoroutine(hideConnectingIcon(false));
			}
		}

		/// <summary>
		/// ランキング情報取得のコールバック
		/// </summary>
		/// <param name="message">API取得情報</param>
		private void onGetRanking(string message)
		{
				//json文字列のログ出力
				Debug.Log(message);
				string statusCode = getStatusCode(message);
				// Only status "0" counts as success. Any other code starts showErrorDialog and
				// leaves m_State unchanged.
				if (statusCode == "0") {
						response = this.parse<RankingResponceData>(message);
						m_State = State.DONE;
				} else {
					StartCoroutine(showErrorDialog(statusCode, false));
				}
		}
}
