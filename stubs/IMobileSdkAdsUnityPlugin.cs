// Stands in for the i-mobile ads SDK's Unity plug-in: prints each call; a banner show returns a new view id;
// native-ad requests never answer, so the game's house ads show.
using System;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType
	{
		NORMAL320x50
	}

	public enum AdAlignPosition
	{
		CENTER
	}

	public enum AdValignPosition
	{
		TOP,
		BOTTOM
	}

	private static int lastViewId = 0;

	public static void register(string publisherId, string mediaId, string spotId)
	{
		Console.WriteLine("[Ad] imobile register " + spotId);
	}

	public static void registerInline(string publisherId, string mediaId, string spotId)
	{
		Console.WriteLine("[Ad] imobile register inline " + spotId);
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
		Console.WriteLine("[Ad] imobile register full screen " + spotId);
	}

	public static void start(string spotId)
	{
		Console.WriteLine("[Ad] imobile start " + spotId);
	}

	public static void show(string spotId)
	{
		Console.WriteLine("[Ad] imobile show " + spotId);
	}

	public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition, bool sizeAdjust)
	{
		lastViewId++;
		Console.WriteLine("[Ad] imobile banner " + spotId + " " + valignPosition + " view " + lastViewId);
		return lastViewId;
	}

	public static void setVisibility(int viewId, bool visible)
	{
		Console.WriteLine("[Ad] imobile view " + viewId + " visible " + visible);
	}

	public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> callback, bool requestImage)
	{
		Console.WriteLine("[Ad] imobile native request " + spotId);
	}

	public static void addObserver(string gameObjectName)
	{
		Console.WriteLine("[Ad] imobile observer " + gameObjectName);
	}
}

public class IMobileNativeAdObject
{
	public string AdTitle;
	public string AdDescription;
	public Texture2D AdImage;

	// No ad is ever delivered here, so there is nothing to click.
	public Action getClickListener()
	{
		return null;
	}
}
