using UnityEngine;

/// <summary>
/// A teammate: its mover moves it, and the ball reaching it is reported to the game unless it is the
/// one kicking.
/// </summary>
public class SoccerDude : MonoBehaviour {

	[System.NonSerialized]
	public bool isMoving;

	[System.NonSerialized]
	public Move mover;

	public GameModeType game;

	protected virtual void Awake(){
		mover = GetComponent<Move>();
		GetComponent<CircleCollider2D>().radius = Globals.GetTeammateRadius();
	}

	public void RandomizeMovement(){
		isMoving = true;
		mover.Randomize();
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.GetComponent<BallController>() != null){
			BallReached();
		}
	}

	protected virtual void BallReached(){
		if(!game.IsCurrentKicker(gameObject)){
			game.IGotIt(gameObject);
		}
	}
}
