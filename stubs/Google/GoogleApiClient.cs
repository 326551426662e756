// Stand-in for the Google Play services binding's GoogleApiClient: an empty declaration; nothing calls it.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}
}
