/// <summary>
/// Define project user config.
/// 配布されるため、アプリケーションデータは隠蔽する事.
/// </summary>
public static class AppConfig
{
	/// <summary>
	/// This value is only a placeholder, and it must be replaced before the build is shipped.
	/// </summary>
	public static readonly string LICENSE_KEY = "YOUR_LICENSE_KEY";
}
