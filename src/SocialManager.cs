/*
 * Hides the website, Facebook and Twitter link buttons once each has been visited, and hides the
 * header once all three are gone. Start reads the stored visit flags from PlayerData and hides
 * matching buttons. Each public Menu or Settings method logs an analytics event with game count,
 * location and power shot total, then calls the private handler that opens the URL, stores the
 * visit and rechecks the header.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class SocialManager : MonoBehaviour {
	
	public GameObject 	webButton;
	public GameObject 	facebookButton;
	public GameObject 	twitterButton;
	public GameObject 	headerInfo;

	/// <summary>
	/// Cached visit flags; only the value 1 counts as visited, any other value leaves the button
	/// shown.
	/// </summary>
	int _wv;
	int _fv;
	int _tv;

	/// <summary>
	/// Opened by the matching handler; empty unless assigned on the component.
	/// </summary>
	public string webURL	= string.Empty;
	public string	facebookURL	= string.Empty;
	public string	twitterURL	= string.Empty;

	// Use this for initialization
	void Start () {

		_wv	= PlayerData.GetWebVisited();

		if(_wv == 1)
		{	
			webButton.SetActive(false);
		}

		_fv	= PlayerData.GetFacebookVisited();		

		if(_fv == 1)
		{	
			facebookButton.SetActive(false);
		}

		_tv	= PlayerData.GetTwitterVisited();

		if(_tv == 1)
		{	
			twitterButton.SetActive(false);
		}

		// Runs once at start so a player who visited all three earlier sees no header.
		CheckAllPressed();
	}

	/// <summary>
	/// The header is only ever hidden here, never shown again.
	/// </summary>
	void CheckAllPressed()
	{
		if(_tv == 1 && _fv == 1 && _wv == 1)
			headerInfo.SetActive(false);
	}
	
	void WebButtonPressed()
	{
		webButton.SetActive(false);
		
		// The visit is stored before the URL opens.
		PlayerData.SetWebVisited();
		Application.OpenURL(webURL);
		// Must be set before CheckAllPressed, or the third visit would leave the header shown
		// until the next Start.
		_wv = 1;

		CheckAllPressed();
	}
	
	void FacebookButtonPressed()
	{	
		facebookButton.SetActive(false);

		PlayerData.SetFacebookVisited();
		Application.OpenURL(facebookURL);
		_fv = 1;

		CheckAllPressed();
	}
	
	void TwitterButtonPressed()
	{
		twitterButton.SetActive(false);

		PlayerData.SetTwitterVisited();
		Application.OpenURL(twitterURL);
		_tv = 1;

		CheckAllPressed();
	}

	public void WebMenu()
	{		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Game Count", PlayerData.GetTotalGames().ToString());
		dict.Add("Location", "Main Menu");
		// Sum of allowed and bonus shots; for example 3 allowed plus 2 bonus logs "5".
		dict.Add("Prior Power Shot Count", (Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots()).ToString());
		FlurryManager.LogEventWithParameters ("Goto TELRENIA Website", dict);
		WebButtonPressed();
	}

	/// <summary>
	/// Differs from WebMenu only in the logged location; both end in WebButtonPressed.
	/// </summary>
	public void WebSettings()
	{		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Game Count", PlayerData.GetTotalGames().ToString());
		dict.Add("Location", "Settings");
		dict.Add("Prior Power Shot Count", (Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots()).ToString());
		FlurryManager.LogEventWithParameters ("Goto TELRENIA Website", dict);
		WebButtonPressed();
	}

	/// <summary>
	/// The Facebook and Twitter pairs repeat this pattern with their own event names and handlers.
	/// </summary>
	public void FacebookMenu()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Game Count", PlayerData.GetTotalGames().ToString());
		dict.Add("Location", "Main Menu");
		dict.Add("Prior Power Shot Count", (Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots()).ToString());
		FlurryManager.LogEventWithParameters ("Goto TELRENIA Facebook", dict);
		FacebookButtonPressed();
	}

	public void FacebookSettings()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Game Count", PlayerData.GetTotalGames().ToString());
		dict.Add("Location", "Settings");
		dict.Add("Prior Power Shot Count", (Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots()).ToString());
		FlurryManager.LogEventWithParameters ("Goto TELRENIA Facebook", dict);
		FacebookButtonPressed();
	}

	public void TwitterMenu()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Game Count", PlayerData.GetTotalGames().ToString());
		dict.Add("Location", "Main Menu");
		dict.Add("Prior Power Shot Count", (Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots()).ToString());
		FlurryManager.LogEventWithParameters ("Goto TELRENIA Twitter", dict);
		TwitterButtonPressed();
	}

	public void TwitterSettings()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Game Count", PlayerData.GetTotalGames().ToString());
		dict.Add("Location", "Settings");
		dict.Add("Prior Power Shot Count", (Globals.GetPowerShotsAllowed() + PlayerData.GetBonusPowerShots()).ToString());
		FlurryManager.LogEventWithParameters ("Goto TELRENIA Twitter", dict);
		TwitterButtonPressed();
	}
}
