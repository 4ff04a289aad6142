// Stand-in for the Tapjoy offer SDK's placement: every request succeeds with no content, so nothing is ever shown.
namespace TapjoyUnity
{
	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;

		readonly string m_Name;

		TJPlacement(string name)
		{
			m_Name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			Tapjoy.Connect();
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return m_Name;
		}

		/// <summary>The offer server has nothing for this placement: the request succeeds with no content.</summary>
		public void RequestContent()
		{
			if (OnRequestSuccess != null)
			{
				OnRequestSuccess(this);
			}
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		/// <summary>With no content there is nothing to show, so no show or dismiss follows.</summary>
		public void ShowContent()
		{
		}
	}
}
