// Stand-in for the maker's AppsFlyer wrapper AppsFlyerCustomSender: records cross-promotion clicks and impressions.
using System.Collections.Generic;

public static class AppsFlyerCustomSender
{
	public static void SendCPClickEvent(Dictionary<string, string> info)
	{
		AnalyticsLog.Record("AppsFlyer", "cp_click", new object[] { info });
	}

	public static void SendCPImpressionEvent(Dictionary<string, string> info)
	{
		AnalyticsLog.Record("AppsFlyer", "cp_impression", new object[] { info });
	}
}
