/*
 * Keeps player progress and settings in PlayerPrefs. Init loads the counters once into static
 * fields, every counter accessor calls Init first, and each change to a counter writes all of them
 * back through Save. Flags such as visited links, audio states, the golden ball and rating are
 * read and written straight to PlayerPrefs without the cache.
 */
using UnityEngine;

public static class PlayerData {

  	private const  int POWER_SHOT_DEFAULT = 20;
  	private const int RETAKE_SHOT_DEFAULT = 5;
	private const int RATE_THIS_APP_REMINDER = 5;

  	private static int highScore;
  	private static int totalGoals;
  	private static int totalGames;
  	private static int retakeShots;
	private static int retakesBoughtViaAdTimes;
	private static int retakesBoughtViaIAPTimes;
	private static int launchTimes;

  	/// <summary>
  	/// Set by the first Init, so later calls return without reloading.
  	/// </summary>
  	private static bool initialized;

	private static int powerShots = 0;

	public static void Init(){

		if(initialized) {
			return;
		}

    	// Missing keys fall back to the defaults: 20 power shots, 5 for the retake counters, and
    	// zero for scores and games.
    	powerShots = PlayerPrefs.GetInt("PSHOTS", POWER_SHOT_DEFAULT);
    	highScore= PlayerPrefs.GetInt("HSCORE",0);
    	totalGoals= PlayerPrefs.GetInt("TOTAL",0);
    	totalGames = PlayerPrefs.GetInt("GAMES",0);
    	retakeShots = PlayerPrefs.GetInt("RSHOTS", RETAKE_SHOT_DEFAULT);
		retakesBoughtViaAdTimes = PlayerPrefs.GetInt("RETAKESAD", RETAKE_SHOT_DEFAULT);
		retakesBoughtViaIAPTimes = PlayerPrefs.GetInt("RETAKESIAP", RETAKE_SHOT_DEFAULT);
		launchTimes = PlayerPrefs.GetInt("LAUNCHED", 0);
		// Each process start counts one launch, stored right away because Save does not write this
		// key.
		launchTimes++;
		PlayerPrefs.SetInt("LAUNCHED", launchTimes);

		PlayerPrefs.Save();
		initialized = true;
  	}

  	public static void Save(){
    	PlayerPrefs.SetInt("PSHOTS",powerShots);
    	PlayerPrefs.SetInt("HSCORE",highScore);
    	PlayerPrefs.SetInt("TOTAL",totalGoals);
    	PlayerPrefs.SetInt("GAMES", totalGames);
    	PlayerPrefs.SetInt("RSHOTS", retakeShots);
		PlayerPrefs.SetInt("RETAKESAD", retakesBoughtViaAdTimes);
		PlayerPrefs.SetInt("RETAKESIAP", retakesBoughtViaIAPTimes);
    	PlayerPrefs.Save();
  	}

  	public static int GetRetakesAdTimes(){
  		Init();
  		return retakesBoughtViaAdTimes;
  	}

	  public static int GetRetakesIAPTimes(){
  		Init();
  		return retakesBoughtViaIAPTimes;
  	}

  	public static void IncrementRetakesAd(){
  		Init();
  		retakesBoughtViaAdTimes++;
  		Save();
  	}

  	public static void IncrementRetakesIAP(){
  		Init();
  		retakesBoughtViaIAPTimes++;
  		Save();
  	}

  	public static int GetPowerShots(){
  		Init();
  		return powerShots;
  	}

  	public static int GetHighScore(){
  		Init();
  		return highScore;
  	}

  	public static int GetTotalGoals(){
  		Init();
  		return totalGoals;
  	}

  	public static int GetTotalGames(){
  		Init();
  		return totalGames;
  	}

	  public static int GetRetakeShots(){
  		Init();
  		return retakeShots;
  	}

  	public static void UsePowerShot(){
  		Init();
  		powerShots--;
  		Save();
  	}

  	public static void UseRetakeShot(){
  		Init();
  		retakeShots--;
  		Save();
  	}

  	public static void AddPowerShots(int add){
  		Init();
  		powerShots += add;
  		Save();
  	}

  	public static void AddToTotalGoals(int add){
  		Init();
  		totalGoals += add;
  		Save();
  	}

  	public static void IncrementTotalGames(){
  		Init();
  		totalGames++;
  		Save();
  	}

  	/// <summary>
  	/// Only raises the stored score; an equal or lower score changes and saves nothing.
  	/// </summary>
  	public static void SetHighScore(int score){
  		Init();
  		if(score > highScore){
  			highScore = score;
  			Save();
  		}
  	}

  	public static void AddRetakeShots(int add){
  		Init();
  		retakeShots += add;
  		Save();
  	}

  	public static string GetBallsDonatedTime(){
  		return PlayerPrefs.GetString("BallsTime", "none");
  	}

  	/// <summary>
  	/// Like the flag setters below, this writes to PlayerPrefs without calling PlayerPrefs.Save.
  	/// </summary>
  	public static void SetBallsDonatedTime(string time){
  		PlayerPrefs.SetString("BallsTime", time);
  	}

	public static void SetWebVisited(){
		PlayerPrefs.SetInt("WebVisited", 1);
	}
	public static int GetWebVisited(){
		return PlayerPrefs.GetInt("WebVisited", 0);
	}
	public static void SetFacebookVisited(){
		PlayerPrefs.SetInt("FacebookVisited", 1);
	}
	public static int GetFacebookVisited(){
		return PlayerPrefs.GetInt("FacebookVisited", 0);
	}
	public static void SetTwitterVisited(){
		PlayerPrefs.SetInt("TwitterVisited", 1);
	}
	public static int GetTwitterVisited(){
		return PlayerPrefs.GetInt("TwitterVisited", 0);
	}

	/// <summary>
	/// Adds one for each visited link flag, plus POWER_SHOT_DEFAULT if the golden ball was bought;
	/// for example, web and Twitter visited with the golden ball gives 1 + 1 + 20 = 22.
	/// </summary>
	public static int GetBonusPowerShots(){
		int count = 0;

		if(PlayerPrefs.GetInt("WebVisited", 0) == 1){
			count++;
		}
		if(PlayerPrefs.GetInt("FacebookVisited", 0) == 1){
			count++;
		}
		if(PlayerPrefs.GetInt("TwitterVisited", 0) == 1){
			count++;
		}

		if(BoughtGoldenBall()){
			count+=POWER_SHOT_DEFAULT;
		}

		return count;
	}

	public static bool GetMusicState(){
		if(PlayerPrefs.GetInt("MusicState", 1) == 1){
			return true;
		}
		return false;
	}

	public static void SetMusicState(bool state){
		if(state){
			PlayerPrefs.SetInt("MusicState", 1);
		}
		else{
			PlayerPrefs.SetInt("MusicState", 0);
		}
	}

	public static bool GetSFXState(){
		if(PlayerPrefs.GetInt("SFXState", 1) == 1){
			return true;
		}
		return false;
	}

	public static void SetSFXState(bool state){
		if(state){
			PlayerPrefs.SetInt("SFXState", 1);
		}
		else{
			PlayerPrefs.SetInt("SFXState", 0);
		}
	}

	public static bool BoughtGoldenBall(){
		if(PlayerPrefs.GetInt("KindlyDonated", 0) == 1){
			return true;
		}
		return false;
	}

	public static void SetKind(){
		PlayerPrefs.SetInt("KindlyDonated", 1);
	}

	/// <summary>
	/// True on every fifth launch unless the player already rated or declined: launches 5, 10 and
	/// 15 return true, while 6 does not.
	/// </summary>
	public static bool ShowRateApp(){
		Init();
		if(RatedOrCancelledRating()){
			return false;
		}

		if(launchTimes > 0 && launchTimes%RATE_THIS_APP_REMINDER == 0){
			return true;
		}
		return false;
	}

	public static bool RatedOrCancelledRating(){
		// Without a default, GetInt yields 0 for a missing key, so a player who never rated reads
		// as false.
		if(PlayerPrefs.GetInt("Rated") == 1){
			return true;
		}
		return false;
	}

	public static void SetRatedOrCancelledRating(){
		PlayerPrefs.SetInt("Rated", 1);
	}
}
