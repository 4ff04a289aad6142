// Stand-in for the Lobi SDK's ranking calls: a ranking of this player alone, built from the scores the game has sent, answered to the caller's GameObject as JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Kayac.Lobi.SDK
{
	public static class LobiRankingAPIBridge
	{
		public enum RankingRange
		{
			Today,
			Week,
			LastWeek,
			All,
		}

		public enum RankingCursorOrigin
		{
			Self,
		}

		struct SentScore
		{
			public DateTime sentAt;
			public long score;
		}

		/// <summary>Added to the machine's clock for the days and weeks of sent scores; the server stand-in's clock reads the same offset, so that one clock moves both.</summary>
		public static TimeSpan ClockOffset = TimeSpan.Zero;

		/// <summary>The scores sent to each ranking, kept for the life of the process.</summary>
		static readonly Dictionary<string, List<SentScore>> s_Scores = new Dictionary<string, List<SentScore>>();

		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			List<SentScore> sent;
			if (!s_Scores.TryGetValue(rankingId, out sent))
			{
				sent = new List<SentScore>();
				s_Scores[rankingId] = sent;
			}
			sent.Add(new SentScore { sentAt = DateTime.Now + ClockOffset, score = score });

			var answer = new Dictionary<string, object>
			{
				{ "status_code", "0" },
				{ "result", new Dictionary<string, object> { { "success", "1" } } },
			};
			LobiCallbackSender.Send(gameObjectName, callbackMethodName, JsonSerializer.Serialize(answer));
		}

		/// <summary>
		/// The player's row holds the best score sent within the range (days and weeks on this
		/// device's clock, weeks from Monday); with none, the row has no rank and no score. The
		/// player is the ranking's only entry, so cursor and limit change nothing.
		/// </summary>
		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId, RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			long? best = BestScore(rankingId, range, DateTime.Now + ClockOffset);

			var self = new Dictionary<string, object>
			{
				{ "uid", LobiAccount.uid },
				{ "name", LobiAccount.name },
				{ "icon", "" },
				{ "is_self", "1" },
			};
			var orders = new List<object>();
			if (best.HasValue)
			{
				self["score"] = best.Value.ToString();
				self["display_score"] = best.Value.ToString();
				self["rank"] = "1";
				orders.Add(self);
			}
			string count = orders.Count.ToString();

			var answer = new Dictionary<string, object>
			{
				{ "status_code", "0" },
				{ "result", new Dictionary<string, object>
					{
						{ "cursor", cursor.ToString() },
						{ "limit", limit.ToString() },
						{ "orders", orders },
						{ "ranking", new Dictionary<string, object> { { "id", rankingId }, { "icon", "" }, { "join_count", count }, { "name", rankingId } } },
						{ "self_order", self },
						{ "total_results", count },
					}
				},
			};
			LobiCallbackSender.Send(gameObjectName, callbackMethodName, JsonSerializer.Serialize(answer));
		}

		/// <summary>The start (Monday) of the ranking week that holds this time.</summary>
		public static DateTime WeekStart(DateTime time)
		{
			return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
		}

		static long? BestScore(string rankingId, RankingRange range, DateTime now)
		{
			List<SentScore> sent;
			if (!s_Scores.TryGetValue(rankingId, out sent))
			{
				return null;
			}
			DateTime weekStart = WeekStart(now);
			IEnumerable<SentScore> inRange = sent;
			switch (range)
			{
			case RankingRange.Today:
				inRange = sent.Where(s => s.sentAt.Date == now.Date);
				break;
			case RankingRange.Week:
				inRange = sent.Where(s => s.sentAt >= weekStart);
				break;
			case RankingRange.LastWeek:
				inRange = sent.Where(s => s.sentAt >= weekStart.AddDays(-7) && s.sentAt < weekStart);
				break;
			}
			if (!inRange.Any())
			{
				return null;
			}
			return inRange.Max(s => s.score);
		}
	}
}
