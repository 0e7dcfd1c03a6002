// Stands in for the Fello ad SDK's component: prints each call.
using System;
using UnityEngine;

public class FelloAd : MonoBehaviour
{
	public void SetAdEnabled(bool enabled)
	{
		Console.WriteLine("[Ad] Fello ads " + (enabled ? "on" : "off"));
	}

	public void SetNotificationsEnabled(bool enabled)
	{
		Console.WriteLine("[Ad] Fello notifications " + (enabled ? "on" : "off"));
	}
}
