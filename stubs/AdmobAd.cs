// A plain stand-in for the AdMob ad plugin (an ad service, not rebuilt here): it shows no ad. It keeps
// the ad state that advertisement asks for and prints a line when that state changes.
using System;

public class AdmobAd
{
	public enum BannerAdType { Type_SmartBanner, Type_SmartBanner_InLandscape }

	public enum AdLayout { AdPosition_TOP_CENTER }

	private static AdmobAd instance = new AdmobAd();

	public string adUnitId;
	public bool bannerShown;
	public BannerAdType bannerType;
	public AdLayout bannerLayout;
	public string interstitialUnit;

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void Init(string adUnitId)
	{
		if(this.adUnitId != adUnitId) Console.WriteLine("Ad unit " + adUnitId);
		this.adUnitId = adUnitId;
	}

	public void LoadBannerAd(BannerAdType type, AdLayout layout, bool animate)
	{
		if(!bannerShown || bannerType != type || bannerLayout != layout) Console.WriteLine("Banner " + type + " at " + layout);
		bannerShown = true;
		bannerType = type;
		bannerLayout = layout;
	}

	public void DestroyBannerAd()
	{
		if(bannerShown) Console.WriteLine("Banner removed");
		bannerShown = false;
	}

	public void LoadInterstitialAd()
	{
		if(interstitialUnit != adUnitId) Console.WriteLine("Interstitial loaded for " + adUnitId);
		interstitialUnit = adUnitId;
	}
}
