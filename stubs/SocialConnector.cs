// Stands in for the SocialConnector share plug-in: prints what would be shared.
using System;

public static class SocialConnector
{
	public static void Share(string text, string url = null, string textureUrl = null)
	{
		Console.WriteLine("[Share] " + text + (url == null ? "" : " " + url) + (textureUrl == null ? "" : " " + textureUrl));
	}
}
