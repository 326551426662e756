// Stand-in for the Facebook SDK's FB: initialises at once and records app activations.
namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			AnalyticsLog.Record("Facebook", "Init");
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			AnalyticsLog.Record("Facebook", "ActivateApp");
		}
	}
}
