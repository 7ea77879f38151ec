/*
 * On start, replaces the Text component's text with the LookupTable entry for LookupString.
 */
using UnityEngine;
using UnityEngine.UI;

public class uGUIStringTableSwap : MonoBehaviour 
{
	public string LookupString;

	void Start () 
	{
		var myText = gameObject.GetComponent<Text>();
		myText.text = LookupTable.GetLookupValue(LookupString);
	}
}
