/*
 * Declares the contract an interstitial adapter fills in; IsLoaded and IsLoadable forward to the
 * abstract checks, and AdType is fixed as INTERSTITIAL.
 */
using System;

namespace PriveLio.Promotion
{
	/// <summary>Base of an interstitial ad network adapter (MoPubInterstitialImpl); AdManager drives it.</summary>
	public abstract class Interstitial
	{
		/// <summary>
		/// Load stages a subclass can track, from None through Show.
		/// </summary>
		protected enum Status { None, Init, Loading, Loaded, Show }

		public AdManagerCallbackListener admanagerCallback = new AdManagerCallbackListener();

		public AdManager.AdType AdType { get { return AdManager.AdType.INTERSTITIAL; } }
		public bool IsLoaded { get { return IsLoadedImpl(); } }
		public bool IsLoadable { get { return IsLoadableImpl(); } }

		public abstract void Initialize();
		public abstract bool IsLoadedImpl();
		public abstract bool IsLoadableImpl();
		public abstract void Destroy();
		public abstract void Load(Action<bool> adManagerLoadCallback = null);
		/// <summary>
		/// Show takes its own shown and close callbacks on each call, apart from the shared
		/// listener.
		/// </summary>
		public abstract void Show(string zone, Action adManagerShownCallback, Action<bool> adManagerCloseCallback);
	}
}
