/*
 * Turns the ball's two trail objects on and off and swaps its sprite for the golden one. Stop also
 * zeroes the Rigidbody2D velocity.
 */
using UnityEngine;

/// <summary>
/// The ball's trails and look.
/// </summary>
public class BallController : MonoBehaviour {

	public GameObject normalTrail;
	public GameObject powerTrail;
	public Sprite goldenBall;

	public void Stop(){
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		normalTrail.SetActive(false);
		powerTrail.SetActive(false);
	}

	public void ClearPower(){
		powerTrail.SetActive(false);
	}

	public void StartNormalShot(){
		normalTrail.SetActive(true);
	}

	public void StartPowerShot(){
		powerTrail.SetActive(true);
	}

	public void UpgradeToGoldenBall(){
		GetComponent<SpriteRenderer>().sprite = goldenBall;
	}
}
