using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of challenges received: the challenger's name, goals and picture; its button plays it.
/// </summary>
public class ChallengeData : MonoBehaviour {

	public Text facebookname;
	public Text goalCount;
	public Image facebookImage;

	public int goals;
	public string senderFbId;
	public string requestID;

	private TapToShoot tts;

	public void SetData(string n, int g, string r, TapToShoot t, string senderid){
		facebookname.text = n;
		goals = g;
		goalCount.text = g.ToString();
		requestID = r;
		tts = t;
		senderFbId = senderid;

		FacebookInterface.SmallPic(senderFbId, facebookImage);
	}

	public void AcceptChallenge(){
		tts.BeginResponse(this);
	}
}
