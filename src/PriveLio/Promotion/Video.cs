using System;

namespace PriveLio.Promotion
{
	/// <summary>Base of a rewarded video ad network adapter (MoPubVideoImpl); RewardManager shows it.</summary>
	public abstract class Video
	{
		protected enum Status { None, Init, Loading, Loaded, Show }

		public AdManagerCallbackListener admanagerCallback = new AdManagerCallbackListener();

		public AdManager.AdType AdType { get { return AdManager.AdType.VIDEO; } }
		public bool IsLoaded { get { return IsLoadedImpl(); } }
		public bool IsLoadable { get { return IsLoadableImpl(); } }

		public abstract bool IsLoadedImpl();
		public abstract bool IsLoadableImpl();
		public abstract bool IsAvailableImpl();
		public abstract void Destroy();
		public abstract void Initialize();
		public abstract void Load(Action<bool> adManagerLoadCallback = null);
		/// <summary>adManagerRewardedCallback hears, when the video closes, whether it played to its end.</summary>
		public abstract void Show(string zone, Action<bool> adManagerRewardedCallback);
	}
}
