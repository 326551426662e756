// Stand-in for the Google Play services binding's Status: an empty declaration; nothing calls it.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
