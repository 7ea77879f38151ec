/*
 * Fills one challenge result row. It shows exactly one of the victory, defeat or tie labels, the
 * two goal counts, the message and the sender's picture. It keeps the request id and the
 * TapToShoot so DismissResults can hand this row back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsData : MonoBehaviour {
	
	public Text facebookname;
	public Text myGoalCount;
	public Text theirGoalCount;
	public Text message;

	public GameObject victoryLabel;
	public GameObject defeatLabel;
	public GameObject tieLabel;

	public Image facebookImage;

	public string senderFbId;
	public string requestID;

	private TapToShoot tts;

	public void SetData(string n, int myscore, int theirscore, string m, string r, TapToShoot t, string senderid){

		victoryLabel.SetActive(false);
		defeatLabel.SetActive(false);
		tieLabel.SetActive(false);

		if(myscore > theirscore){
			victoryLabel.SetActive(true);
		}
		else if(myscore < theirscore){
			defeatLabel.SetActive(true);
		}
		else{
			tieLabel.SetActive(true);
		}


		myGoalCount.text = myscore.ToString();
		theirGoalCount.text = theirscore.ToString();

		// A two-word name becomes its first initial, a dot and the second word, so "First Last"
		// shows as "F. Last"; other names stay whole.
		string[] splitname = n.Split(' ');

		// An empty first word (a leading space) has no initial, so that name stays whole too.
		if(splitname.Length == 2 && splitname[0].Length > 0){
			facebookname.text = splitname[0].Substring(0,1) + ". " + splitname[1];
		}
		else{
			facebookname.text = n;
		}

		
		message.text = m;
		requestID = r;
		tts = t;
		senderFbId = senderid;

		FacebookInterface.SmallPic(senderFbId, facebookImage);
	}

	public void DismissResults(){
		tts.DismissResults(this);
	}

}
