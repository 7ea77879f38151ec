// Stand-in for the Vungle video ad plug-in: an ad is available once initialized, and playing it tells
// the listeners that a viewer watched it all.
using System;

public static class Vungle
{
	const double AdLength = 15;
	static bool initialized;

	public static event Action<double, double> onAdViewedEvent;
	public static event Action onAdEndedEvent;

	internal static void Reset()
	{
		initialized = false;
		onAdViewedEvent = null;
		onAdEndedEvent = null;
	}

	public static void init(string androidAppId, string iosAppId) { initialized = true; }

	public static bool isAdvertAvailable() { return initialized; }

	public static void displayIncentivizedAdvert(bool showCloseButtonOnIOS, string user)
	{
		Console.WriteLine("Vungle: stand-in ad played for " + user);
		if (onAdViewedEvent != null) onAdViewedEvent(AdLength, AdLength);
		if (onAdEndedEvent != null) onAdEndedEvent();
	}
}
