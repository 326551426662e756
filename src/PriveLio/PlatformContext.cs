namespace PriveLio
{
	/// <summary>What the platform knows about this launch (Context.BMPlatform).</summary>
	public class PlatformContext
	{
		/// <summary>True only on the very first launch of the app on this device.</summary>
		public bool isFirstRun;

		public PlatformContext(bool isFirstRun)
		{
			this.isFirstRun = isFirstRun;
		}
	}
}
