/*
 * Holds the game's tunable numbers and one flag, each as a trio: a getter that reads PlayerPrefs
 * under a fixed key and falls back to the matching default method, the default itself, and a
 * setter that writes the same key. Nothing is cached, so every read goes to PlayerPrefs and sees a
 * setter's value at once, while the file is written only by PlayerPrefs.Save or on quit. A getter
 * and its setter must use the same key and the same value kind, or the getter keeps returning the
 * default.
 */
using UnityEngine;

/// <summary>
/// The game's tunables: each is kept in PlayerPrefs once the debug menu saves it, else its default.
/// </summary>
public static class Globals {

	/// <summary>
	/// With no saved entry this gives 30; after SetStartTime(45) it gives 45 in this session and,
	/// once prefs are saved, in later ones.
	/// </summary>
	public static float GetStartTime(){
		return PlayerPrefs.GetFloat("StartTime", GetDefaultStartTime());
	}

	public static float GetDefaultStartTime(){
		return 30f;
	}

	/// <summary>
	/// Stores the value as float kind, which only GetFloat reads back; GetInt on this key would
	/// return its own default.
	/// </summary>
	public static void SetStartTime(float value){
		PlayerPrefs.SetFloat("StartTime", value);
	}

	public static float GetTimePerGoal(){
		return PlayerPrefs.GetFloat("TimePerGoal", GetDefaultTimePerGoal());
	}

	public static float GetDefaultTimePerGoal(){
		return 5f;
	}

	public static void SetTimePerGoal(float value){
		PlayerPrefs.SetFloat("TimePerGoal", value);
	}

	public static float GetAimBaseSpeed(){
		return PlayerPrefs.GetFloat("AimBaseSpeed", GetDefaultAimBaseSpeed());
	}

	public static float GetDefaultAimBaseSpeed(){
		return 45f;
	}

	public static void SetAimBaseSpeed(float value){
		PlayerPrefs.SetFloat("AimBaseSpeed", value);
	}

	public static float GetAimHalfAngle(){
		return PlayerPrefs.GetFloat("AimHalfAngle", GetDefaultAimHalfAngle());
	}

	public static float GetDefaultAimHalfAngle(){
		return 60f;
	}

	public static void SetAimHalfAngle(float value){
		PlayerPrefs.SetFloat("AimHalfAngle", value);
	}

	public static float GetAimSpeedUp(){
		return PlayerPrefs.GetFloat("AimSpeedUp", GetDefaultAimSpeedUp());
	}

	public static float GetDefaultAimSpeedUp(){
		return 5f;
	}

	public static void SetAimSpeedUp(float value){
		PlayerPrefs.SetFloat("AimSpeedUp", value);
	}

	public static float GetChanceOfPowerup(){
		return PlayerPrefs.GetFloat("ChanceOfPowerup", GetDefaultChanceOfPowerup());
	}

	public static float GetDefaultChanceOfPowerup(){
		return 30f;
	}

	public static void SetChanceOfPowerup(float value){
		PlayerPrefs.SetFloat("ChanceOfPowerup", value);
	}

	public static float GetTimeItemWeight(){
		return PlayerPrefs.GetFloat("TimeItemWeight", GetDefaultTimeItemWeight());
	}

	public static float GetDefaultTimeItemWeight(){
		return 50f;
	}

	public static void SetTimeItemWeight(float value){
		PlayerPrefs.SetFloat("TimeItemWeight", value);
	}

	/// <summary>
	/// SoccerDude reads this once in Awake into its collider radius, so a new value reaches only
	/// teammates awakened after the change.
	/// </summary>
	public static float GetTeammateRadius(){
		return PlayerPrefs.GetFloat("TeammateRadius", GetDefaultTeammateRadius());
	}

	public static float GetDefaultTeammateRadius(){
		return 0.35f;
	}

	public static void SetTeammateRadius(float value){
		PlayerPrefs.SetFloat("TeammateRadius", value);
	}

	public static float GetOpponentRadius(){
		return PlayerPrefs.GetFloat("OpponentRadius", GetDefaultOpponentRadius());
	}

	public static float GetDefaultOpponentRadius(){
		return 0.3f;
	}

	public static void SetOpponentRadius(float value){
		PlayerPrefs.SetFloat("OpponentRadius", value);
	}

	public static float GetDeadBallTime(){
		return PlayerPrefs.GetFloat("DeadBallTime", GetDefaultDeadBallTime());
	}

	public static float GetDefaultDeadBallTime(){
		return 1f;
	}

	public static void SetDeadBallTime(float value){
		PlayerPrefs.SetFloat("DeadBallTime", value);
	}

	/// <summary>
	/// Int tunables are read with GetInt, so a value saved for this key with SetFloat is ignored
	/// and 3 is returned.
	/// </summary>
	public static int GetMaxBonusItems(){
		return PlayerPrefs.GetInt("MaxBonusItems", GetDefaultMaxBonusItems());
	}

	public static int GetDefaultMaxBonusItems(){
		return 3;
	}

	public static void SetMaxBonusItems(int value){
		PlayerPrefs.SetInt("MaxBonusItems", value);
	}

	public static int GetOpponentAfterGoals(){
		return PlayerPrefs.GetInt("OpponentAfterGoals", GetDefaultOpponentAfterGoals());
	}

	public static int GetDefaultOpponentAfterGoals(){
		return 2;
	}

	public static void SetOpponentAfterGoals(int value){
		PlayerPrefs.SetInt("OpponentAfterGoals", value);
	}

	public static int GetBaseKickForce(){
		return PlayerPrefs.GetInt("BaseKickForce", GetDefaultBaseKickForce());
	}

	public static int GetDefaultBaseKickForce(){
		return 300;
	}

	public static void SetBaseKickForce(int value){
		PlayerPrefs.SetInt("BaseKickForce", value);
	}

	public static int GetBasePowerForce(){
		return PlayerPrefs.GetInt("BasePowerForce", GetDefaultBasePowerForce());
	}

	public static int GetDefaultBasePowerForce(){
		return 450;
	}

	public static void SetBasePowerForce(int value){
		PlayerPrefs.SetInt("BasePowerForce", value);
	}

	public static int GetPowerShotsAllowed(){
		return PlayerPrefs.GetInt("PowerShotsAllowed", GetDefaultPowerShotsAllowed());
	}

	public static int GetDefaultPowerShotsAllowed(){
		return 3;
	}

	public static void SetPowerShotsAllowed(int value){
		PlayerPrefs.SetInt("PowerShotsAllowed", value);
	}

	/// <summary>
	/// The flag is kept as an int: 1 reads as true and any other stored number as false; the
	/// default false is passed in as 0.
	/// </summary>
	public static bool GetFollowCamera(){
		return PlayerPrefs.GetInt("FollowCamera", GetDefaultFollowCamera() ? 1 : 0) == 1;
	}

	public static bool GetDefaultFollowCamera(){
		return false;
	}

	/// <summary>
	/// Writes only 1 or 0, so GetFollowCamera returns exactly the value set here.
	/// </summary>
	public static void SetFollowCamera(bool value){
		PlayerPrefs.SetInt("FollowCamera", value ? 1 : 0);
	}
}
