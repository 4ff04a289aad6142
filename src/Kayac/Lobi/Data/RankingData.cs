/*
 * Plain data holders whose public field names match snake_case JSON keys, so a mapper such as
 * LobiAPIWrapper.parse can fill them by name. Scalar values are all typed as string, including
 * numbers and flags. Each response type wraps a status_code, an id and a typed result object.
 */
using System.Collections.Generic;

namespace Kayac.Lobi.Data
{
	/// <summary>
	/// One entry in a ranking. Score, rank and is_self stay strings, so callers must parse them
	/// before comparing them as numbers or flags.
	/// </summary>
	public class OrderDara
	{
		public string uid;
		public string score;
		public string is_self;
		public string rank;
		public string display_score;
		public string icon;
		public string name;
	}
	public class RankingData
	{
		public string id;
		public string icon;
		public string join_count;
		public string name;
	}
	public class RankingOrderData
	{
		/// <summary>
		/// Pairs one user's order with the ranking it belongs to, as listed per app in
		/// RankingListResult.
		/// </summary>
		public OrderDara order;
		public RankingData ranking;
	}
	public class AppData
	{
		public string name;
		public string uid;
		public string appstore_uri;
		public string android_package;
		public string playstore_uri;
		public string appstore_id;
		public string icon;
		public string client_id;
	}
	public class RankingListResult
	{
		public AppData app;
		public List<RankingOrderData> rankings;
	}
	public class RankingResult
	{
		/// <summary>
		/// Paging values arrive as strings; self_order holds the caller's own entry, separate from
		/// the orders page.
		/// </summary>
		public string cursor;
		public string limit;
		public List<OrderDara> orders;
		public RankingData ranking;
		public OrderDara self_order;
		public string total_results;
	}
	public class RankingScoreResult
	{
		public string success;
	}
	public class RankingResponceData
	{
		public string status_code;
		public RankingResult result;
		public string id;
	}
	public class RankingListResponceData
	{
		public string status_code;
		public RankingListResult result;
		public string id;
	}
	public class RankingScoreResponseData
	{
		public string status_code;
		public RankingScoreResult result;
		public string id;
	}
}
