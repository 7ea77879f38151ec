/*
 * Plays one clip per named event as a one-shot on a shared AudioSource. Each play is gated by the
 * saved effects setting in PlayerData, which the options toggle writes through SetSFXOn.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound effects, played only while the player has effects on.
/// </summary>
public class BasicSFX : MonoBehaviour {

	public AudioSource source;

	public AudioClip whistle;
	public AudioClip tripleWhistle;
	public AudioClip goal;
	public AudioClip kick;
	public AudioClip powerKick;
	public AudioClip pickup;
	public AudioClip select;
	public AudioClip boo;

	public Toggle sfxToggle;

	void Start(){
		sfxToggle.isOn = PlayerData.GetSFXState();
	}

	/// <summary>
	/// The options' effects toggle.
	/// </summary>
	public void SetSFXOn(bool state){
		PlayerData.SetSFXState(state);
	}

	public void PlayWhistle(){ Play(whistle); }
	public void PlayTripleWhistle(){ Play(tripleWhistle); }
	public void PlayGoal(){ Play(goal); }
	public void PlayKick(){ Play(kick); }
	public void PlayPowerKick(){ Play(powerKick); }
	public void PlayPickup(){ Play(pickup); }
	public void PlaySelect(){ Play(select); }
	public void PlayBoo(){ Play(boo); }

	/// <summary>
	/// The setting is read on every play, so turning effects off applies at once. A sound that is
	/// already playing is not stopped.
	/// </summary>
	private void Play(AudioClip clip){
		if(PlayerData.GetSFXState()){
			source.PlayOneShot(clip);
		}
	}
}
