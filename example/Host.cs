// The host's commands, one a line: wait SECONDS, click NAME, type NAME TEXT, toggle NAME, back, suspend,
// resume, screen, quit. A name that is not there, or a button that is off, is said as such.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Sets the screen size before any scene is built and registers the scene builders so LoadLevel
	/// can find the name. It then runs the first frame, which is two frames because the level name
	/// changes.
	/// </summary>
	public static void Start(string scene, int width, int height)
	{
		UnityEngine.Screen.width = width;
		UnityEngine.Screen.height = height;
		Scenes.Register();
		Engine.LoadLevel(scene);
		Frame();
	}

	/// <summary>One frame, and one more after a scene has loaded, so that its Start has run.</summary>
	static void Frame()
	{
		// The level name is read before the frame so that a load that happens during that frame
		// shows up as a changed name.
		string level = Application.loadedLevelName;
		Engine.Frame();
		if (level != Application.loadedLevelName) Engine.Frame();
	}

	/// <summary>Runs one command; false once the run has ended.</summary>
	public static bool Run(string line)
	{
		// Splits into at most three parts: the command, the name, and the rest of the line as one
		// piece, so type NAME TEXT can carry spaces. A blank line does nothing.
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string name = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				float seconds;
				if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Console.WriteLine("wait takes seconds"); return true; }
				// The frame count is seconds divided by Engine.FrameTime, rounded: 0.5 seconds at
				// a frame time of 0.1 runs 5 frames. The quit flag is checked before each frame,
				// so a game that quits mid-wait ends the loop early.
				for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.quitRequested; i++) Frame();
				break;
			case "click":
				Button button = Find<Button>(name);
				if (button == null) { Console.WriteLine("no button " + name + " here"); return true; }
				// Only Button.enabled is checked. AnimatedButtonController.GoAway clears it, so a
				// power-shot button that has slid away is reported as off.
				if (!button.enabled) { Console.WriteLine(name + " is off"); return true; }
				button.onClick.Invoke();
				Frame();
				break;
			case "type":
				Text text = Find<Text>(name);
				if (text == null) { Console.WriteLine("no field " + name + " here"); return true; }
				// No frame runs here, so the game sees the new text only on the next command that
				// runs a frame.
				text.text = words.Length > 2 ? words[2] : "";
				break;
			case "toggle":
				Toggle toggle = Find<Toggle>(name);
				if (toggle == null) { Console.WriteLine("no toggle " + name + " here"); return true; }
				// Flipping isOn lets the toggle's onValueChanged listeners run, such as the music
				// and effects switches.
				toggle.isOn = !toggle.isOn;
				Frame();
				break;
			case "back":
				Engine.PressKey(KeyCode.Escape);
				Frame();
				break;
			case "suspend":
			case "resume":
				Engine.Send("OnApplicationPause", words[0] == "suspend");
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "quit":
				Engine.Shutdown();
				return false;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
		// Reached after every command except quit, so a quit requested during any frame ends the
		// run here.
		if (!Engine.quitRequested) return true;
		Console.WriteLine("the game quit");
		Engine.Shutdown();
		return false;
	}

	/// <summary>The first object active in hierarchy of that name that has a T.</summary>
	public static T Find<T>(string name) where T : Component
	{
		// The search is depth-first from the engine's roots. An active object with the right name
		// but no T is passed over.
		return Active(Engine.Roots).Where(go => go.name == name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects)
	{
		foreach (GameObject go in objects.Where(o => o.activeInHierarchy))
		{
			yield return go;
			// Children are walked only under an active parent, so a hidden panel hides its whole
			// subtree from both Find and Screen.
			foreach (GameObject child in Active(go.transform.Cast<Transform>().Select(t => t.gameObject))) yield return child;
		}
	}

	/// <summary>The scene's name, then what each active object shows, indented by depth.</summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (GameObject go in Active(Engine.Roots))
		{
			int depth = 0;
			// A root has depth 0. A button directly under Canvas has depth 1 and is indented two
			// spaces.
			for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
			string indent = new string(' ', depth * 2);
			foreach (Component c in go.GetComponents<Component>())
			{
				string shown = Show(go.name, c);
				if (shown != null) s.Append(indent).Append(shown).Append('\n');
			}
		}
		foreach (string drawn in Engine.Drawn) s.Append("drawn ").Append(drawn).Append('\n');
		return s.ToString();
	}

	static string Show(string name, Component c)
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		if (c is Text) return name + ": " + ((Text)c).text;
		if (c is Button) return "[" + name + "]" + (((Button)c).enabled ? "" : " off");
		if (c is Toggle) return name + ": " + (((Toggle)c).isOn ? "on" : "off");
		Image image = c as Image;
		if (image != null)
			return name + ": " + image.color + (image.sprite == null ? "" : " " + image.sprite.name)
				+ (image.fillAmount < 1 ? string.Format(inv, " fill {0:F2}", image.fillAmount) : "");
		if (c is Camera) return string.Format(inv, "{0} ({1:F2}, {2:F2})", name, c.transform.position.x, c.transform.position.y);
		SpriteRenderer sprite = c as SpriteRenderer;
		if (sprite == null) return null;
		Vector3 p = c.transform.position;
		// localEulerAngles reports 0 to 360, so the aim laser swept to -30 degrees prints as aim
		// 330 degrees.
		float angle = c.transform.localEulerAngles.z;
		return string.Format(inv, "{0} ({1:F2}, {2:F2})", name, p.x, p.y) + (sprite.sprite == null ? "" : " " + sprite.sprite.name)
			+ (angle == 0 ? "" : string.Format(inv, " aim {0:F0} degrees", angle));
	}
}
