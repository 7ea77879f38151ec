/*
 * Blinks a Text between two colors, swapping each time cycleTime seconds have built up.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColorCycler : MonoBehaviour {

	public Color32 color1;
	public Color32 color2;
	public float cycleTime = 0.167f;

	private Text _coloredText;
	private float _timer;


	void Start() {

		_coloredText = GetComponent<Text>();

		_coloredText.color = color1;
	}
	

	void Update() {

		_timer += Time.deltaTime;

		if (_timer >= cycleTime) {

			// A color other than color1 switches to color1, so the cycle recovers if the color was
			// changed elsewhere.
			if (_coloredText.color == color1) {

				_coloredText.color = color2;

			} else {

				_coloredText.color = color1;
			}	

			_timer = 0f;
		}
	}
}
