// Stand-in for Firebase's FirebaseAnalytics: records the user properties set.
namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void SetUserProperty(string name, string property)
		{
			AnalyticsLog.Record("Firebase", "SetUserProperty", new object[] { name, property });
		}
	}
}
