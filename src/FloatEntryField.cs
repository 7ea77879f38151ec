/*
 * Shows a float as UI text and parses it back, both in the current culture.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatEntryField : MonoBehaviour {

	public Text FieldValue;
	public void SetValue(float val)
	{
		FieldValue.text = val.ToString();

	}
	
	public float GetValue()
	{
		return float.Parse(FieldValue.text);
	}
}
