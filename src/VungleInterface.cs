/*
 * Initializes the Vungle ad SDK once per run and turns its ad events into a single watched-or-not
 * callback. DisplayIncentivizedAd stores the caller's callback only when an ad is available.
 * Whichever event handler runs first invokes the callback and clears it, so the caller hears back
 * at most once.
 */
using UnityEngine;

public class VungleInterface : MonoBehaviour {

	static bool vungleInitialized = false;
	
	static System.Action<bool> adWatchedCallback;
	
	void Awake()
	{
		if (vungleInitialized)
		{
		    Destroy(gameObject);
			return;
		}
		
		vungleInitialized = true;
		
		DontDestroyOnLoad(this);
		
		Vungle.init ("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
		Vungle.onAdViewedEvent += onAdViewedEvent;
		Vungle.onAdEndedEvent += onAdEndedEvent;
	}
	
	public static void DisplayIncentivizedAd(System.Action<bool> watchedCallback)
	{
		if (!vungleInitialized)
		{
			Debug.LogError("Vungle Not Initialized");
			return;
		}
	
		if(Vungle.isAdvertAvailable())
		{
			adWatchedCallback = watchedCallback;
			
			Vungle.displayIncentivizedAdvert (false, "user-tag");
		}
		else
		{
			Debug.LogError("Vungle Ad Not Ready");
			return;
		}

	}
	
	static void onAdViewedEvent( double watched, double length )
	{	
		if(adWatchedCallback != null)
		{
			// An ad counts as watched only from 90% of its length: for a 30-second ad, 26 seconds
			// gives false and 27 gives true.
			if (watched < length * 0.9f)
			{
				adWatchedCallback(false);
			}
			else
			{
				adWatchedCallback(true);
			}
		}
		
		adWatchedCallback = null;
	}
	
	static void onAdEndedEvent()
	{
		if (adWatchedCallback != null)
		{
			adWatchedCallback(true);
		}
		
		adWatchedCallback = null;
	}
}
