using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game display: score, high score, clock and the power-shot button.
/// </summary>
public class Hud : MonoBehaviour {

	public Text score;
	public Text highScore;
	public Text timer;

	public ButtonWithCounter powerButton;
}
