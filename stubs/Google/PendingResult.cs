// Stand-in for the Google Play services binding's PendingResult<R>: an empty declaration; nothing calls it.
namespace Com.Google.Android.Gms.Common.Api
{
	public class PendingResult<R>
	{
	}
}
