// Stands in for the AppLovin SDK: a rewarded video is ready while Ready is true (a test may clear it) and plays
// to its end at once, or is closed early while Finish is false (a test's setting), with no reward approved.
// Events go by name, as the SDK sends them, to onAppLovinEventReceived on the listener object.
using System;
using UnityEngine;

public static class AppLovin
{
	public static bool Ready = true;
	public static bool Finish = true;
	private static string listener;

	public static void InitializeSdk()
	{
		Console.WriteLine("[Ad] AppLovin init");
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listener = gameObjectName;
	}

	public static void LoadRewardedInterstitial()
	{
		Console.WriteLine("[Ad] AppLovin load rewarded");
		Send(Ready ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
	}

	public static bool IsIncentInterstitialReady()
	{
		return Ready;
	}

	public static bool IsPreloadedInterstitialVideo()
	{
		return Ready;
	}

	public static void ShowRewardedInterstitial()
	{
		Console.WriteLine("[Ad] AppLovin rewarded video");
		if (Finish) Send("REWARDAPPROVEDINFO");
		Send("HIDDENREWARDED");
	}

	private static void Send(string ev)
	{
		GameObject obj = listener == null ? null : GameObject.Find(listener);
		if (obj != null) {
			obj.SendMessage("onAppLovinEventReceived", ev);
		}
	}
}
