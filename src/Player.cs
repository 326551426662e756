/*
 * Static player switches: cheats are on if either the profile or the local flag allows them, and
 * notifications default to on in PlayerPrefs.
 */
using PriveLio;
using UnityEngine;

public class Player : MonoBehaviour
{
	private static bool enableCheat;
	public static bool EnableCheat
	{
		get
		{
			return Profile.IsEnableCheat || enableCheat;
		}

		set
		{
			enableCheat = value;
		}
	}

	public static bool EnableNoti
	{
		get
		{
			return PlayerPrefs.GetInt("enableNoti", 1) == 1;
		}

		set
		{
			PlayerPrefs.SetInt("enableNoti", value ? 1 : 0);
		}
	}
}
