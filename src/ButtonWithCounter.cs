using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that shows a count beside it.
/// </summary>
public class ButtonWithCounter : MonoBehaviour {

	public Text counter;

	public void SetCounterLabel(int count){
		counter.text = count.ToString();
	}
}
