using UnityEngine;

/// <summary>
/// An opponent or the goalie: the ball reaching it is an interception.
/// </summary>
public class BadDude : SoccerDude {

	public bool isGoalie;

	protected override void Awake(){
		base.Awake();
		GetComponent<CircleCollider2D>().radius = Globals.GetOpponentRadius();
	}

	public bool IsGoalie(){
		return isGoalie;
	}

	protected override void BallReached(){
		game.Intercepted(gameObject);
	}
}
