// Stands in for AndroidSocialGate (Android Native plug-in's share intent): prints what would be shared.
using System;

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string subject = "")
	{
		Console.WriteLine("[Share] " + caption + " / " + message);
	}
}
