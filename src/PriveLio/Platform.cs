using System;
using System.Globalization;
using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// Start-up of the maker's platform: fills the Context slots, and small helpers the SDK wrappers use.
	/// </summary>
	public static class Platform
	{
		/// <summary>Set once the analytics dependencies are checked (the stand-ins need no fixing).</summary>
		public static bool CheckAndFixedFirebase { get; private set; }

		// EU and EEA countries plus the UK, where ad consent rules (GDPR) apply.
		const string EuCountries = " AT BE BG HR CY CZ DK EE FI FR DE GR HU IE IT LV LT LU MT NL PL PT RO SK SI ES SE IS LI NO GB ";

		public static void Init()
		{
			bool firstRun = PlayerPrefs.GetInt("Platform.launched", 0) == 0;
			if (firstRun)
			{
				PlayerPrefs.SetInt("Platform.launched", 1);
				PlayerPrefs.Save();
			}
			// Install time and advertising id are fixed from the first launch on.
			DateTime installed = Profile.InstallTime;
			string adid = Profile.ADID;

			Context.BMPlatform = new PlatformContext(firstRun);
			Context.DWATT = new DWATTHelper();
			Context.Flurry = new FlurryHelper();
			Context.AppsFlyerHelper = new AppsFlyerManager();
			Context.AdManager = new AdManager();
			Context.UncleBill = new UncleBillContext();
			CheckAndFixedFirebase = true;
		}

		/// <summary>True when the machine's region is in the EU/EEA or the UK.</summary>
		public static bool IsEU()
		{
			try
			{
				return EuCountries.Contains(" " + new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName + " ");
			}
			catch (ArgumentException)
			{
				return false; // a culture without a region
			}
		}

		public static void SafeCallback<T>(Action<T> callback, T value)
		{
			if (callback != null)
				callback(value);
		}

		/// <summary>Records the last point reached, for a crash report.</summary>
		public static void SetRecoverPoint(string point)
		{
			PlayerPrefs.SetString("Platform.recoverPoint", point);
		}
	}
}
