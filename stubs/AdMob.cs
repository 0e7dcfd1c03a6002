// Stands in for the AdMob plug-in (AndroidAdMobController through Singleton<T>, GoogleMobileAdBanner,
// GADBannerSize): prints each call; banners get increasing ids.
using System;
using UnityEngine;

public class Singleton<T> where T : new()
{
	private static T _instance;

	public static T instance
	{
		get {
			if (_instance == null) {
				_instance = new T();
			}
			return _instance;
		}
	}
}

public enum GADBannerSize
{
	BANNER,
	MEDIUM_RECTANGLE
}

public class GoogleMobileAdBanner
{
	public int id;
	public bool ShowOnLoad = true;

	/// <summary>
	/// Only prints the id here; the AdMob plug-in's Show displays the banner on screen.
	/// </summary>
	public void Show()
	{
		Console.WriteLine("[Ad] AdMob banner " + id + " show");
	}

	public void Hide()
	{
		Console.WriteLine("[Ad] AdMob banner " + id + " hide");
	}

	public void Refresh()
	{
		Console.WriteLine("[Ad] AdMob banner " + id + " refresh");
	}
}

public class AndroidAdMobController
{
	private int lastBannerId = 0;

	public void Init(string adUnitId)
	{
		Console.WriteLine("[Ad] AdMob init " + adUnitId);
	}

	public void TagForChildDirectedTreatment(bool tag)
	{
		Console.WriteLine("[Ad] AdMob child-directed " + tag);
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return NewBanner(size + " at " + anchor);
	}

	public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size)
	{
		return NewBanner(size + " at " + x + "," + y);
	}

	private GoogleMobileAdBanner NewBanner(string where)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
		banner.id = ++lastBannerId;
		Console.WriteLine("[Ad] AdMob banner " + banner.id + " create " + where);
		return banner;
	}

	public void DestroyBanner(int id)
	{
		Console.WriteLine("[Ad] AdMob banner " + id + " destroy");
	}

	public void SetInterstisialsUnitID(string adUnitId)
	{
		Console.WriteLine("[Ad] AdMob interstitial unit " + adUnitId);
	}

	public void StartInterstitialAd()
	{
		Console.WriteLine("[Ad] AdMob interstitial load");
	}

	public void ShowInterstitialAd()
	{
		// Only prints here; the plug-in shows the loaded full-screen ad.
		Console.WriteLine("[Ad] AdMob interstitial show");
	}
}
