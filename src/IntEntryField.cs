/*
 * Shows an int as UI text and parses it back; non-integer text throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntEntryField : MonoBehaviour {

	public Text FieldValue;
	public void SetValue(int val)
	{
		FieldValue.text = val.ToString();
		
	}
	
	public int GetValue()
	{
		return int.Parse(FieldValue.text);
	}
}
