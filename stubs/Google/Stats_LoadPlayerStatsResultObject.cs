// Stand-in for the Google Play Games binding's Stats_LoadPlayerStatsResultObject: an empty declaration; nothing calls it.
namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
