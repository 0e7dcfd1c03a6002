// Stands in for Unity Ads (UnityEngine.Advertisements): a rewarded video is ready while Ready is true (a test
// may clear it) and plays to its end at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool Ready = true;
		public static bool allowPrecache;
		private static bool initialized;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return initialized; }
		}

		public static void Initialize(string appId, bool testMode = false)
		{
			initialized = true;
			Console.WriteLine("[Ad] UnityAds init " + appId);
		}

		public static bool isReady(string zoneId = null)
		{
			return Ready;
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Console.WriteLine("[Ad] UnityAds video");
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
