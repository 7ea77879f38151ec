using UnityEngine;

/// <summary>
/// The game mode that the players report the ball to.
/// </summary>
public abstract class GameModeType : MonoBehaviour {

	public abstract bool IsCurrentKicker(GameObject me);

	public abstract void IGotIt(GameObject me);

	public abstract void Intercepted(GameObject me);
}
