/*
 * Enums for on-screen ad position, user gender and native ad type, numbered from zero.
 */
namespace GoogleMobileAds.Api
{
	public enum AdPosition : int
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center,
	}

	public enum Gender : int
	{
		Unknown,
		Male,
		Female,
	}

	public enum NativeAdType : int
	{
		CustomTemplate,
	}
}
