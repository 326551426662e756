/*
 * Holds shared service instances in public static fields that stay null until something assigns
 * them, alongside enums for item and price types, multiplayer packet kinds and quest states.
 */
namespace PriveLio
{
	public static class Context
	{
		public static PlatformContext BMPlatform;
		public static UncleBillContext UncleBill;
		public static FlurryHelper Flurry;
		public static DWATTHelper DWATT;
		public static AdManager AdManager;
		public static AppsFlyerManager AppsFlyerHelper;
	}

	public enum ItemType : int { Cash2Item, Action2Item }

	public enum PriceType : int { Cash, Action }
}

namespace PriveLio.MultiPlayer
{
	/// <summary>
	/// Packet codes are numbered explicitly from 1 to 5, so no code is 0.
	/// </summary>
	public enum PACKET : int
	{
		READY = 1,
		PLAY = 2,
		FIN = 3,
		REQFIN = 4,
		REMATCH = 5,
	}
}

namespace PriveLio.Quest
{
	public enum STATE : int { TRACKING, ACHIEVED, REWARDED }
}
