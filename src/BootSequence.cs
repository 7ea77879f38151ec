/*
 * Shows full-width splash textures one after another, each for timePerScreen seconds over its
 * matching background color, then loads the level named by levelLoadName. Start loads every
 * texture with a screen-specific suffix and sizes the draw rectangle. Update advances the index on
 * a countdown, and OnGUI draws the current texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class BootSequence : MonoBehaviour {

	public string[] resourceNames;
	public Vector2[] textureSizes;
	public string[] textureSuffixes;
	public float timePerScreen = 2f;
	
	public Color[] backgroundColors;
	public Image backgroundImage;
	
	Texture2D[] textures;
	Texture2D curTexture;

	int curIndex;
	float _timer;
	int _displayWidth;
	int _displayHeight;
	int _displayY;

	public string levelLoadName;

	/// <summary>
	/// Pairs textureSizes with textureSuffixes by index and returns the suffix whose size exactly
	/// matches the screen; with no match it falls back to the fourth suffix.
	/// </summary>
	string GetSuffixToUse() {

		int index = 0;

		foreach (Vector2 v in textureSizes) {
		
			if (v.x == Screen.width && v.y == Screen.height) {
				return textureSuffixes[index];
			}
			index++;
		}

		return textureSuffixes[3];
	}


	void Start () {

		textures = new Texture2D[resourceNames.Length];
		_displayWidth = Screen.width;

		string suffix = GetSuffixToUse();
		
		for (int i = 0; i < resourceNames.Length; i++) {
	
			textures[i] = (Texture2D)Resources.Load(resourceNames[i] + suffix, typeof(Texture2D));
		}

		curIndex = 0;
		curTexture = textures[curIndex];


		// The rectangle is sized once from the first texture's aspect ratio and reused for every
		// later screen; a 2:1 texture on a 1080x1920 screen gives height 540 and Y 690.
		float ar = (float)curTexture.width / curTexture.height;
		
		_displayHeight = (int)(_displayWidth / ar);
		_displayY = (Screen.height - _displayHeight) / 2;

		_timer = timePerScreen;

		// set background color
		backgroundImage.color = backgroundColors[curIndex];

	}
	

	void Update () {

		_timer -= Time.deltaTime;

		if (_timer < 0f) {
		
			_timer = timePerScreen;
			
			curIndex++;

			if (curIndex < textures.Length) {
		
				curTexture = textures[curIndex];
				
				// set background color
				backgroundImage.color = backgroundColors[curIndex];			

			} else {
	
				Application.LoadLevel(levelLoadName);
			}
		}
	}


	void OnGUI() {
	
		GUI.DrawTexture(new Rect(0, _displayY, _displayWidth, _displayHeight), curTexture);
	}




	/// <summary>
	/// Zeroing the timer makes the next Update with elapsed time advance to the following screen.
	/// </summary>
	public void TappyTapTap() {
	
		_timer = 0f;
	}
}
