namespace PriveLio
{
	/// <summary>Which ads AdManager.Run runs: MAIN = banner, interstitials between scenes, rewarded video.</summary>
	public enum AdPlot { MAIN }
}
