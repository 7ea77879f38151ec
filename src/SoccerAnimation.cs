/*
 * Wraps an Animator by firing a named trigger for each pose, and sets facing by the sign of
 * localScale.x: positive for right, negative for left. Trigger names must match parameters in the
 * assigned controller.
 */
using UnityEngine;

public class SoccerAnimation : MonoBehaviour {

	private Animator animations;

	void Awake(){

		animations = gameObject.GetComponent<Animator>();

		if(animations == null){
			Debug.Log("SoccerAnimation could not find Animator");
		}
	} 

	/// <summary>
	/// Flips only when facing the wrong way and keeps the scale's magnitude, so repeated calls each
	/// frame change nothing.
	/// </summary>
	private void EnsureRightFacing(){
		Vector3 current = transform.localScale;
		if(current.x < 0){
			current.x = Mathf.Abs(current.x);
			transform.localScale = current;
		}
	}

	private void EnsureLeftFacing(){
		Vector3 current = transform.localScale;
		if(current.x > 0){
			current.x = -Mathf.Abs(current.x);
			transform.localScale = current;
		}
	}

	public void TurnRight(){
		EnsureRightFacing();
	}

	public void TurnLeft(){
		EnsureLeftFacing();
	}

	public void DoRun(){
		animations.SetTrigger("GoToRun");
	}

	public void DoDive(){
		animations.SetTrigger("GoToDive");
	}

	public void DoHit(){
		animations.SetTrigger("GoToHit");
	}

	public void DoHold(){
		animations.SetTrigger("GoToHold");
	}

	public void DoSideKick(){
		animations.SetTrigger("GoToSideKick");
	}

	public void DoBackKick(){
		animations.SetTrigger("GoToBackKick");
	}

	public void DoFaceBack(){
		animations.SetTrigger("GoToFaceBack");
	}

	public void DoShuffle(){
		animations.SetTrigger("GoToShuffle");
	}

	public void DoHitGoalie(){
		animations.SetTrigger("GoToGoalieHit");
	}

}
