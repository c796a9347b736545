// Stand-in for the AdMob banner plugin: keeps whether the banner shows; each call is recorded.
using UnityEngine;

public static class AdPluginAndroid
{
	public static bool BannerVisible;

	public static void Init(string publisherId) { BannerVisible = true; Rec("Init " + publisherId); }
	public static void ShowAd() { BannerVisible = true; Rec("ShowAd"); }
	public static void HideAd() { BannerVisible = false; Rec("HideAd"); }
	public static void destroyAd() { BannerVisible = false; Rec("destroyAd"); }

	static void Rec(string call) { Engine.Record("AdPluginAndroid." + call); }
}
