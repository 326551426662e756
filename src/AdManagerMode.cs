/*
 * Integer constants naming ad modes; 1, 16 and 256 each occupy a separate bit.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// 광고 모드
/// </summary>
public static class AdManagerMode
{
	public const int Banner			=	1;
	public const int Interstitial	=	16;
	public const int Video			=	256;
}
