using UnityEngine;

/// <summary>Whether the banner ad is on screen (UI anchored above it makes room while set).</summary>
public class BannerAnchor : MonoBehaviour
{
	public static bool BannerActive;
}
