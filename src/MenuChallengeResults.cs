using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel after a challenge game: both goal counts, the challenger's name, the outcome and both
/// pictures.
/// </summary>
public class MenuChallengeResults : MonoBehaviour {

	public Text myGoalCount;
	public Text theirGoalCount;
	public Text theirName;

	public GameObject victoryLabel;
	public GameObject defeatLabel;
	public GameObject tieLabel;

	public Image myImage;
	public Image theirImage;

	public void SetResults(int myscore, int theirscore, string theirname, string myfbid, string theirfbid){

		victoryLabel.SetActive(myscore > theirscore);
		defeatLabel.SetActive(myscore < theirscore);
		tieLabel.SetActive(myscore == theirscore);

		myGoalCount.text = myscore.ToString();
		theirGoalCount.text = theirscore.ToString();
		theirName.text = theirname;

		FacebookInterface.SmallPic(myfbid, myImage);
		FacebookInterface.SmallPic(theirfbid, theirImage);
	}
}
