/*
 * Sends one score to a Lobi ranking through the native bridge and reports the parsed reply to an
 * Action. sendRankingMaxScore issues the request and polls the state each frame until onSendScore,
 * the native reply handler, sets DONE on status "0". RETRY resends the same score, and DISPOSE
 * ends without calling back. Unlike the ranking fetch, it shows no connecting icon.
 */
using System;
using System.Collections;
using Kayac.Lobi.Data;
using Kayac.Lobi.SDK;
using LitJson;
using UnityEngine;

/// <summary>
/// スコア情報を送信するAPI
/// </summary>
public class LobiSendScoreRankingAPI : LobiAPIWrapper
{
		/// <summary>
		/// ネイティブから返却されるスコア送信の情報
		/// </summary>
		private RankingScoreResponseData response;

		public LobiSendScoreRankingAPI()
		{
		}

		/// <summary>
		/// ネイティブ側にスコア送信を依頼
		/// </summary>
		/// <param name="rankingId">登録したいランキングのID</param>
		/// <param name="score">登録したいスコア</param>
		/// <param name="onSuccess">成功時のコールバック</param>
		public IEnumerator sendRankingMaxScore(string rankingId, long score, Action<RankingScoreResponseData> onSuccess)
		{
		    // When not signed in, nothing is sent and onSuccess is never called.
		    if (!LobiCoreBridge.IsSignedIn()) {
		        yield break;
		    }
				resetDialogState();

				LobiRankingAPIBridge.SendRanking(this.name, "onSendScore", rankingId, score);

				m_State = State.WAIT;

				while (state != State.DONE) {
						if (m_State == State.WAIT) {
								yield return 0;
						}
					
						if (m_State == State.RETRY) {
							// リトライ
							LobiRankingAPIBridge.SendRanking(this.name, "onSendScore", rankingId, score);
							
							m_State = State.WAIT;
						} else if (m_State == State.DISPOSE) {
								dispose();
								yield break;
						}
				}

				if (onSuccess != null) {
						// Called synchronously, so the coroutine ends as soon as the callback
						// returns.
						onSuccess(response);
				}

		}

		/// <summary>
		/// Lobi for Unity で提供される API からの戻りで、Jsonで取得します
		/// </summary>
		/// <param name="message">json</param>
		private void onSendScore(string message)
		{
				//json文字列のログ出力
				Debug.Log(message);

				JsonData data = JsonMapper.ToObject(message);
				// Reads status_code straight from the parsed JSON rather than through
				// getStatusCode.
				string statusCode = (string) data["status_code"];

				if (statusCode == "0") {
						response = this.parse<RankingScoreResponseData>(message);
						m_State = State.DONE;
				} else {
					StartCoroutine(showErrorDialog(statusCode, false));
				}
		}
}
