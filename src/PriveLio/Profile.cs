/*
 * Keeps two per-device values in PlayerPrefs; each is made on its first read, saved at once, and
 * returned unchanged on every later read.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// The player's device profile: install time and advertising id, both kept from the first run.
	/// </summary>
	public static class Profile
	{
		public static bool IsEnableCheat = false;

		public static DateTime InstallTime
		{
			get
			{
				string saved = PlayerPrefs.GetString("Profile.InstallTime", "");
				if (saved == "")
				{
					saved = DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
					PlayerPrefs.SetString("Profile.InstallTime", saved);
					PlayerPrefs.Save();
				}
				// The "o" format parsed with RoundtripKind gives back the saved instant and its
				// local Kind, whatever the current culture.
				return DateTime.Parse(saved, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}
		}

		public static string ADID
		{
			get
			{
				string saved = PlayerPrefs.GetString("Profile.ADID", "");
				if (saved == "")
				{
					// A fresh random Guid string serves as the id.
					saved = Guid.NewGuid().ToString();
					PlayerPrefs.SetString("Profile.ADID", saved);
					PlayerPrefs.Save();
				}
				return saved;
			}
		}
	}
}
