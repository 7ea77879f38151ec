/*
 * Scrolls a text object leftward from the screen's right edge, looping through a pause at the
 * start, a timed move and a pause at the end. Awake measures the text once to set the travel
 * distance. Update runs the state machine on one countdown timer shared by all states.
 */
using UnityEngine;
using UnityEngine.UI;

public class TickerText : MonoBehaviour {

	public float movingTime = 14f;
	public float pauseTime = 3f;
	public GameObject movingText;

	TickerState state;
	float timer;
	Vector3 originalPosition;
	float sizeToMove;

	RectTransform rt;


	enum TickerState {
		NONE,
		PAUSED_AT_BEGINNING,
		MOVING,
		PAUSED_AT_END,
	}


	void Awake() {
		state = TickerState.PAUSED_AT_BEGINNING;
		timer = pauseTime;

		Text resizeText = movingText.GetComponent<Text>();
		rt = movingText.GetComponent<RectTransform>();

		originalPosition = rt.position;
		// Each loop restarts at the screen's right edge, keeping the original y and z.
		originalPosition.x = Screen.width;

		// Half the text width plus 2.1 screen widths; on a 1000-pixel screen with 400-pixel-wide
		// text that is 2300.
		sizeToMove = GetTextBounds(resizeText).extents.x + Screen.width * 2.1f;
	}
	 

	/// <summary>
	/// Lays out the text with its generator and returns the box around all glyph vertices; an empty
	/// text leaves the sentinel extremes in place.
	/// </summary>
	public static Bounds GetTextBounds(Text sourceText) {

		var rectSize = (sourceText.transform as RectTransform).rect.size;
		sourceText.cachedTextGenerator.Populate(sourceText.text, sourceText.GetGenerationSettings(rectSize));
		var verts = sourceText.cachedTextGenerator.verts;
		float minX = 100000, minY = 100000, maxX = -100000, maxY = -100000;
		for(int i = 0; i < verts.Count; ++i) {
			var pt = verts[i].position;
			minX = Mathf.Min(minX, pt.x);
			minY = Mathf.Min(minY, pt.y);
			maxX = Mathf.Max(maxX, pt.x);
			maxY = Mathf.Max(maxY, pt.y);
		}
		var vCenter = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
		var vSize = new Vector2((maxX - minX), (maxY - minY));
		return new Bounds(vCenter, vSize);
	}




	void Update() {

		if (state == TickerState.PAUSED_AT_BEGINNING) {

			timer -= Time.deltaTime;

			if (timer <= 0f) {

				timer = 0f;
				state = TickerState.MOVING;
				timer = movingTime;

			} else {

				movingText.transform.position = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
			}		
		}


		// This is not an else-if, so text leaving the start pause begins moving in the same frame.
		if (state == TickerState.MOVING) {
	
			timer -= Time.deltaTime;

			if (timer <= 0f) {

				timer = 0f;
				state = TickerState.PAUSED_AT_END;
				timer = pauseTime;

			} else {


				Vector3 newPosition = rt.position;
				// Progress goes from 0 to 1 as the timer counts down; halfway through movingTime
				// the text sits sizeToMove/2 left of its start.
				newPosition.x = Mathf.Lerp(originalPosition.x, originalPosition.x - sizeToMove, (1f - timer / movingTime));
				rt.position = newPosition;
			}

		} else if (state == TickerState.PAUSED_AT_END) {

			timer -= Time.deltaTime;

			if (timer <= 0f) {

				timer = 0f;
				state = TickerState.PAUSED_AT_BEGINNING;
				timer = pauseTime;
			}
		}

	}
}
