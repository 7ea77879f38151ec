/*
 * Debug settings screen that copies tuning values from Globals into numeric entry fields and a
 * camera toggle, lets them be edited or reset, and writes them back. Start fills the fields with
 * the current values, RevertValues refills them with defaults, and SaveAndExit parses every field
 * into Globals before loading the Game scene. Until SaveAndExit runs, the edits exist only as the
 * text held by the fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : MonoBehaviour {

	public FloatEntryField StartingTime;
	public FloatEntryField TimePerGoal;
	
	public FloatEntryField AimBaseSpeed;
	public FloatEntryField AimHalfAngle;
	public FloatEntryField AimSpeedUp;
	
	public IntEntryField MaxBonusItems;
	
	public FloatEntryField PowerupChance;
	
	public FloatEntryField TimeChance;
	
	public IntEntryField OpponentAfterGoals;
	
	public IntEntryField BaseKickForce;
	
	public IntEntryField BasePowerForce;
	
	public FloatEntryField TeammateRadius;
	public FloatEntryField OpponentRadius;
	
	public FloatEntryField DeadBallTime;
	
	public IntEntryField PowerShotsAllowed;
	
	public Toggle CameraToggle;
		
	/// <summary>
	/// Runs once when the menu appears, so editing begins from the values currently in effect.
	/// </summary>
	void Start () 
	{
		StartingTime.SetValue(Globals.GetStartTime());
		TimePerGoal.SetValue(Globals.GetTimePerGoal());
		AimBaseSpeed.SetValue(Globals.GetAimBaseSpeed());
		AimHalfAngle.SetValue(Globals.GetAimHalfAngle());
		AimSpeedUp.SetValue(Globals.GetAimSpeedUp());
		MaxBonusItems.SetValue(Globals.GetMaxBonusItems());
		PowerupChance.SetValue(Globals.GetChanceOfPowerup());
		TimeChance.SetValue(Globals.GetTimeItemWeight());
		OpponentAfterGoals.SetValue(Globals.GetOpponentAfterGoals());
		
		BaseKickForce.SetValue(Globals.GetBaseKickForce());
		BasePowerForce.SetValue(Globals.GetBasePowerForce());
		
		TeammateRadius.SetValue(Globals.GetTeammateRadius());
		OpponentRadius.SetValue(Globals.GetOpponentRadius());
		
		DeadBallTime.SetValue(Globals.GetDeadBallTime());
		
		PowerShotsAllowed.SetValue(Globals.GetPowerShotsAllowed());
		
		CameraToggle.isOn = Globals.GetFollowCamera ();
	}
	
	/// <summary>
	/// Changes only what the fields show; Globals keeps its values until SaveAndExit writes the
	/// reverted text back.
	/// </summary>
	public void RevertValues()
	{
		StartingTime.SetValue(Globals.GetDefaultStartTime());
		TimePerGoal.SetValue(Globals.GetDefaultTimePerGoal());
		AimBaseSpeed.SetValue(Globals.GetDefaultAimBaseSpeed());
		AimHalfAngle.SetValue(Globals.GetDefaultAimHalfAngle());
		AimSpeedUp.SetValue(Globals.GetDefaultAimSpeedUp());
		MaxBonusItems.SetValue(Globals.GetDefaultMaxBonusItems());
		PowerupChance.SetValue(Globals.GetDefaultChanceOfPowerup());
		TimeChance.SetValue(Globals.GetDefaultTimeItemWeight());
		OpponentAfterGoals.SetValue(Globals.GetDefaultOpponentAfterGoals());
		
		BaseKickForce.SetValue(Globals.GetDefaultBaseKickForce());
		BasePowerForce.SetValue(Globals.GetDefaultBasePowerForce());
		
		TeammateRadius.SetValue(Globals.GetDefaultTeammateRadius());
		OpponentRadius.SetValue(Globals.GetDefaultOpponentRadius());
		
		DeadBallTime.SetValue(Globals.GetDefaultDeadBallTime());
		
		PowerShotsAllowed.SetValue(Globals.GetDefaultPowerShotsAllowed());
		
		CameraToggle.isOn = Globals.GetDefaultFollowCamera();
	}
	
	public void SaveAndExit()
	{
		// Each GetValue parses field text, and non-numeric text throws a FormatException. That
		// stops this method part way: the earlier settings are already written and the scene is
		// not loaded.
		Globals.SetStartTime(StartingTime.GetValue());
		Globals.SetTimePerGoal(TimePerGoal.GetValue());
		Globals.SetAimBaseSpeed(AimBaseSpeed.GetValue());
		Globals.SetAimHalfAngle(AimHalfAngle.GetValue());
		Globals.SetAimSpeedUp(AimSpeedUp.GetValue());
		Globals.SetMaxBonusItems(MaxBonusItems.GetValue());
		Globals.SetChanceOfPowerup(PowerupChance.GetValue());
		Globals.SetTimeItemWeight(TimeChance.GetValue());
		Globals.SetOpponentAfterGoals(OpponentAfterGoals.GetValue());
		
		Globals.SetBaseKickForce(BaseKickForce.GetValue());
		Globals.SetBasePowerForce(BasePowerForce.GetValue());
		
		Globals.SetTeammateRadius(TeammateRadius.GetValue());
		Globals.SetOpponentRadius(OpponentRadius.GetValue());
		
		Globals.SetDeadBallTime(DeadBallTime.GetValue());
		
		Globals.SetPowerShotsAllowed(PowerShotsAllowed.GetValue());
		
		Globals.SetFollowCamera(CameraToggle.isOn);
		
		// Runs only after every setter, so the Game scene starts with the new values.
		Application.LoadLevel("Game");	
	}
	
	/// <summary>
	/// Adds 50 power shots straight to the player's stored counts on each press, separate from the
	/// edited fields. GiveRetakeshots does the same with 5 retake shots.
	/// </summary>
	public void GivePowershots()
	{
		PlayerData.AddPowerShots(50);
	}
	
	public void GiveRetakeshots()
	{
		PlayerData.AddRetakeShots(5);
	}
}
