using System;

namespace PriveLio
{
	/// <summary>The callbacks an ad adapter calls back into AdManager with.</summary>
	public class AdManagerCallbackListener
	{
		public Action<bool> OnAdLoad;
		public Action OnAdShown;
		public Action<bool> OnAdClosed;
		public Action<bool> OnRewarded;
	}
}
