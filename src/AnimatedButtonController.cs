using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The power-shot button: slides away when no power shots are left and back when one is picked up.
/// </summary>
public class AnimatedButtonController : MonoBehaviour {

	public void GoAway(){
		GetComponent<Animator>().SetTrigger("GoAway");
		GetComponent<Button>().enabled = false;
	}

	public void BringItOnBack(){
		GetComponent<Animator>().SetTrigger("BringItOnBack");
		GetComponent<Button>().enabled = true;
	}

	public void BeHere(){
		GetComponent<Animator>().SetTrigger("BeHere");
		GetComponent<Button>().enabled = true;
	}
}
