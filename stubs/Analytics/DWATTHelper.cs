// Stand-in for the maker's analytics helper DWATTHelper: records events and the stage being played.
public class DWATTHelper
{
	/// <summary>The stage started and not yet ended; null when none.</summary>
	public static string StageName;

	public static void startStageEvent(string stageName)
	{
		StageName = stageName;
		AnalyticsLog.Record("DWATT", "stage_start", new object[] { stageName });
	}

	/// <summary>Ends the current stage: cleared or not, how it was left, and a value of the play.</summary>
	public static void endStageEvent(bool clear = false, int exitType = 0, float value = 0f)
	{
		if (string.IsNullOrEmpty(StageName)) return;
		AnalyticsLog.Record("DWATT", "stage_end", new object[] { StageName, clear, exitType, value });
		StageName = null;
	}

	public static void logEvent(string eventName, params object[] args)
	{
		AnalyticsLog.Record("DWATT", eventName, args);
	}
}
