using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Background music, played only while the player has music on.
/// </summary>
public class BasicMusic : MonoBehaviour {

	public AudioSource source;
	public AudioClip menuMusic;
	public AudioClip gameMusic;

	public Toggle musicToggle;

	void Start(){
		musicToggle.isOn = PlayerData.GetMusicState();
	}

	public void PlayMenuMusic(){
		Play(menuMusic);
	}

	public void PlayGameMusic(){
		Play(gameMusic);
	}

	public void StopMusic(){
		source.Stop();
	}

	/// <summary>
	/// The options' music toggle: turning it off stops the music, turning it on restarts it.
	/// </summary>
	public void SetMusicOn(bool state){
		PlayerData.SetMusicState(state);

		if(state){
			Play(source.clip ?? menuMusic);
		}
		else{
			StopMusic();
		}
	}

	private void Play(AudioClip clip){
		if(!PlayerData.GetMusicState()){
			return;
		}

		if(source.clip != clip || !source.isPlaying){
			source.Stop();
			source.clip = clip;
			source.Play();
		}
	}
}
