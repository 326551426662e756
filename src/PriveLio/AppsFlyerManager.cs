namespace PriveLio
{
	/// <summary>Slot type of Context.AppsFlyerHelper; nothing calls it.</summary>
	public class AppsFlyerManager
	{
	}
}
