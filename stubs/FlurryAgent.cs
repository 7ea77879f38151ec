// Stand-in for the Flurry analytics plug-in (FlurryAgent): nothing is sent; each call prints one line,
// "Flurry: <call> <event> {k=v, ...}".
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();

	static void Print(string call, string eventName, Dictionary<string, string> parameters)
	{
		string line = "Flurry: " + call + (eventName == null ? "" : " " + eventName);
		if (parameters != null) line += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		Console.WriteLine(line);
	}

	/// <summary>
	/// No session is opened here: the API key is only printed, in the place an event name takes.
	/// </summary>
	public void onStartSession(string apiKey) { Print("onStartSession", apiKey, null); }
	public void onEndSession() { Print("onEndSession", null, null); }
	public void logEvent(string eventName) { Print("logEvent", eventName, null); }
	public void logEvent(string eventName, Dictionary<string, string> parameters) { Print("logEvent", eventName, parameters); }
	public void logTimedEvent(string eventName, Dictionary<string, string> parameters) { Print("logTimedEvent", eventName, parameters); }
	public void endTimedEvent(string eventName, Dictionary<string, string> parameters) { Print("endTimedEvent", eventName, parameters); }
}
