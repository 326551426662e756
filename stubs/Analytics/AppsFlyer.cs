// Stand-in for the AppsFlyer SDK's AppsFlyer: records the events tracked.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		AnalyticsLog.Record("AppsFlyer", eventName, new object[] { eventValues });
	}
}
