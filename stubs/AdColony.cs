// Stands in for the AdColony SDK: its zones report themselves available as soon as the game listens, while
// Ready is true (a test may clear it); a V4VC video plays to its end at once and reports its reward, or reports
// a failure while Finish is false (a test's setting).
using System;

public static class AdColony
{
	public static bool Ready = true;
	public static bool Finish = true;
	private static string[] zones = new string[0];
	private static Action<bool, string> availabilityChange;

	public static Action<bool, string, int> OnV4VCResult;

	public static Action<bool, string> OnAdAvailabilityChange
	{
		get { return availabilityChange; }
		set {
			availabilityChange = value;
			if (Ready && value != null) {
				foreach (string zone in zones) {
					value(true, zone);
				}
			}
		}
	}

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones = zoneIds;
		Console.WriteLine("[Ad] AdColony configure " + appId);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return Ready;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		Console.WriteLine("[Ad] AdColony video " + zoneId);
		if (OnV4VCResult != null) {
			OnV4VCResult(Finish, "Points", Finish ? 1 : 0);
		}
		return true;
	}
}
