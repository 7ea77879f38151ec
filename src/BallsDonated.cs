using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the balls donated, one for every goal scored, and stamps when it was last shown.
/// </summary>
public class BallsDonated : MonoBehaviour {

	public Text count;

	void Start(){
		UpdateBallsDonated();
	}

	public void UpdateBallsDonated(){
		count.text = PlayerData.GetTotalGoals().ToString();
		PlayerData.SetBallsDonatedTime(System.DateTime.UtcNow.ToString("o"));
	}
}
