using UnityEngine;

/// <summary>
/// A pickup: the ball reaching it gives extra time or a power shot, and it hides until spawned again.
/// </summary>
public class BonusItem : MonoBehaviour {

	public bool isExtraTime;

	[HideInInspector]
	public PowerupManager powerUps;

	private TapToShoot game;

	void Awake(){
		game = FindObjectOfType<TapToShoot>();
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.GetComponent<BallController>() == null){
			return;
		}

		if(isExtraTime){
			game.AddTime();
		}
		else{
			game.AddPowerShot();
		}

		powerUps.ItemPickedUp();
		gameObject.SetActive(false);
	}
}
