/*
 * Forwards analytics events through static helpers to the analytics agent. One persistent instance
 * opens a session on its first Awake, ends it on pause or quit, and reopens it on resume.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour {

	public string iosTestId;
	public string iosProductionId;
	public string androidTestId;
	public string androidProductionId;

	/// <summary>
	/// This flag is static, so any copy of this object in a later scene sees it set and destroys
	/// itself, leaving one session owner.
	/// </summary>
	static bool flurryInitialized = false;

	public static void LogEvent(string eventName) {
		
		FlurryAgent.Instance.logEvent(eventName);
	}
	
	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters) {

		FlurryAgent.Instance.logEvent(eventName, parameters);
	}
	
	public static void LogEventTimed(string eventName) {

		FlurryAgent.Instance.logEvent(eventName);
	}

	public static void LogTimedEventWithParameters(string eventName, Dictionary<string, string> parameters) {

		FlurryAgent.Instance.logTimedEvent(eventName, parameters);
	}

	public static void EndTimedEvent(string eventName) {

		FlurryAgent.Instance.logEvent(eventName);
	}
	
	public static void EndTimedEventWithParameters(string eventName, Dictionary<string, string> parameters) {

		FlurryAgent.Instance.endTimedEvent(eventName, parameters);
	}




	void Awake() {

		if (flurryInitialized) {

			Destroy(this.gameObject);

		} else {

			flurryInitialized = true;

			// The instance is kept across scene loads so that pause and quit callbacks keep
			// reaching the agent.
			DontDestroyOnLoad(this);

			FlurryAgent.Instance.onStartSession(androidProductionId);		
		}
	}


	public void OnApplicationPause(bool pause) {
	
		if (pause) {
		
			FlurryAgent.Instance.onEndSession();
		
		} else {
		
			FlurryAgent.Instance.onStartSession(androidProductionId);
		}
	}
	
	public void OnApplicationQuit() {
	
		FlurryAgent.Instance.onEndSession();
	}
}
