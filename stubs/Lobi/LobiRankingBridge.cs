// Stand-in for the Lobi SDK's own ranking screen: this device has none, so nothing is shown.
namespace Kayac.Lobi.SDK
{
	public static class LobiRankingBridge
	{
		public static void PresentRanking()
		{
		}
	}
}
