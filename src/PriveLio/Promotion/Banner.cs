/*
 * Declares the contract a banner adapter fills in; AdType and IsLoaded need no override, and
 * IsLoaded just forwards to IsLoadedImpl.
 */
using System;

namespace PriveLio.Promotion
{
	/// <summary>Base of a banner ad network adapter (MoPubBannerImpl); AdManager drives it.</summary>
	public abstract class Banner
	{
		/// <summary>
		/// Each banner gets its own listener, whose delegates stay null until something assigns
		/// them.
		/// </summary>
		public AdManagerCallbackListener admanagerCallback = new AdManagerCallbackListener();

		public AdManager.AdType AdType { get { return AdManager.AdType.BANNER; } }
		public bool IsLoaded { get { return IsLoadedImpl(); } }

		public abstract bool IsVisibleImpl();
		public abstract bool IsLoadableImpl();
		public abstract bool IsLoadedImpl();
		public abstract int GetBannerHeightInPixel();
		public abstract void Reload();
		public abstract void Initialize();
		public abstract void Load(Action<bool> callback = null);
		public abstract void Show();
		public abstract void Hide();
		public abstract void Destroy();
	}
}
