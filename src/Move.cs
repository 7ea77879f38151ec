/*
 * Base for mover components. Each frame, Update compares x with the previous frame and turns the
 * sprite right or left through SoccerAnimation, leaving it as is when x is unchanged; subclasses
 * move first and then call base.Update.
 */
using UnityEngine;

public abstract class Move : MonoBehaviour {

	[System.NonSerialized]
	public Vector3 originalPosition;
	[System.NonSerialized]
	public Vector3 previosPosition;
	

	[System.NonSerialized]
	public SoccerAnimation animator;
	
	public void Awake(){
		animator = gameObject.GetComponent<SoccerAnimation>();
		if(animator == null){
			Debug.LogWarning("Move could not find animator " + gameObject.name);
		}
	}

	public abstract void Randomize();

	public virtual void Update(){
		if(previosPosition.x < gameObject.transform.position.x){
			animator.TurnRight();
		}
		else if(previosPosition.x > gameObject.transform.position.x){
			animator.TurnLeft();
		}

		previosPosition = gameObject.transform.position;
	}

}
