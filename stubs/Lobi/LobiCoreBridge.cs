// Stand-in for the Lobi SDK's account state: the account made on this device by sign-up.
namespace Kayac.Lobi.SDK
{
	public static class LobiCoreBridge
	{
		public static bool IsSignedIn()
		{
			return LobiAccount.signedIn;
		}

		/// <summary>Whether an external id has been tied to the account.</summary>
		public static bool HasExIdUser()
		{
			return LobiAccount.signedIn && !string.IsNullOrEmpty(LobiAccount.encryptedExId);
		}
	}

	/// <summary>The one account this device holds, kept for the life of the process.</summary>
	internal static class LobiAccount
	{
		public static bool signedIn;
		public static string uid;
		public static string name;
		public static string encryptedExId;
		public static string encryptIv;
	}
}
