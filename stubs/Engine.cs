// Stand-in for the Unity engine's player loop and its static services (UnityEngine): scenes, Awake and
// Start, the frame (physics, Update, coroutines, OnGUI, destroys), Time, Application, Input, Screen,
// GUI, Debug, PlayerPrefs and Resources. Frames are a fixed 1/30 s of simulated time. The host (a
// console program) registers the scene builders and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static List<string> drawn = new List<string>();
		internal static bool loading;
		internal static string pendingLevel;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Set by Application.Quit; the host ends the run.</summary>
		public static bool quitRequested { get; internal set; }

		public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToArray(); } }
		public static IList<string> Drawn { get { return drawn; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>An asset, not a scene object: it gets no messages until Instantiate copies it.</summary>
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
			go.prefab = true;
			foreach (Transform child in go.transform) MakePrefab(child.gameObject);
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Sends a message, such as OnApplicationPause, to every script of every active object.</summary>
		public static void Send(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours()) Invoke(mb, message, args);
		}

		internal static void SendTo(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && go.activeInHierarchy) Invoke(c, message, args);
		}

		/// <summary>The application quits: OnApplicationQuit, then PlayerPrefs are written.</summary>
		public static void Shutdown()
		{
			Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, then Awake.</summary>
		public static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject root in Roots)
				if (!root.keep) DestroyTree(root);
			Physics2D.overlaps.Clear();
			drawn.Clear();
			Application.loadedLevelName = name;
			loading = true;
			try { scenes[name](); }
			finally { loading = false; }
			foreach (GameObject root in Roots) AwakeTree(root);
			ProcessDestroys();
		}

		public static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;

			Physics2D.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in Behaviours()) StartOnce(mb);
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!Live(mb)) continue;
				StartOnce(mb);
				Invoke(mb, "Update");
			}
			StepCoroutines();
			drawn.Clear();
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb)) Invoke(mb, "OnGUI");

			ProcessDestroys();
			keysDown.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void StartOnce(MonoBehaviour mb)
		{
			if (mb.started || !Live(mb)) return;
			mb.started = true;
			Invoke(mb, "Start");
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour) Invoke(c, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform) AwakeTree(child.gameObject);
		}

		/// <summary>Finds the message by name on the class or its bases, public or private.</summary>
		internal static void Invoke(Component target, string message, params object[] args)
		{
			MethodInfo method;
			(Type, string) key = (target.GetType(), message);
			if (!messages.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message);
				messages[key] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == args.Length ? args : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs to the next yield; false when the routine has ended.</summary>
		static bool Step(Coroutine c)
		{
			if (!c.routine.MoveNext()) return false;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.wait = wait == null ? 0 : wait.seconds;
			return true;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (c.wait > 0)
				{
					c.wait -= Time.deltaTime;
					if (c.wait > 0) continue;
				}
				if (!Step(c)) coroutines.Remove(c);
			}
		}

		static void DestroyTree(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
		}

		static void ProcessDestroys()
		{
			foreach (Object obj in destroyQueue.ToArray())
			{
				GameObject go = obj as GameObject;
				if (go != null)
				{
					if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
					DestroyTree(go);
				}
				else
				{
					Component c = (Component)obj;
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			destroyQueue.Clear();
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		/// <summary>Copies an object with its components and children; references inside the copy are
		/// pointed at the copy's own parts, as the engine does.</summary>
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			foreach (Object o in map.Values)
				if (o is Component && !(o is Transform)) Remap((Component)o, map);
			if (!loading) AwakeTree(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.active = src.active;
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component k = (Component)c.CloneShallow();
				k.gameObject = go;
				k.awoken = k.started = false;
				go.components.Add(k);
				map[c] = k;
				Transform t = k as Transform;
				if (t != null)
				{
					t.children = new List<Transform>();
					t.SetParentKeepLocal(parent);
					go.transform = t;
				}
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					Object o = value as Object;
					Object[] array = value as Object[];
					Events.UnityEventBase e = value as Events.UnityEventBase;
					if (o != null && map.ContainsKey(o)) f.SetValue(c, map[o]);
					else if (array != null)
					{
						Array copy = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array[i] != null && map.ContainsKey(array[i])) copy.SetValue(map[array[i]], i);
						f.SetValue(c, copy);
					}
					else if (e != null) f.SetValue(c, e.Remapped(map));
				}
		}

		/// <summary>For tests: forgets every object, scene, key, timer and the stand-ins' state.</summary>
		internal static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			keysDown.Clear();
			drawn.Clear();
			coroutines.Clear();
			scenes.Clear();
			Physics2D.overlaps.Clear();
			pendingLevel = null;
			quitRequested = false;
			Time.timeScale = 1;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Random.seed = 0;
			PlayerPrefs.values = null;
			Vungle.Reset();
			IAP.Reset();
			FB.IsLoggedIn = false;
			FB.UserId = null;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The frame's time, scaled by timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>Unscaled.</summary>
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		/// <summary>A device would open the address; here it is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

		public static void Quit() { Engine.quitRequested = true; }

		/// <summary>From the machine's UI culture; English where it names no SystemLanguage value.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture && culture.Parent != CultureInfo.InvariantCulture) culture = culture.Parent;
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.English;
			}
		}
	}

	public enum SystemLanguage { English, French, German, Italian, Portuguese, Spanish }

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>True in the one frame in which the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
	}

	public static class GUI
	{
		/// <summary>Nothing is rendered: what was drawn in this frame is recorded for the host.</summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} at ({1}, {2}) size {3}x{4}",
				image == null ? "nothing" : image.name, position.x, position.y, position.width, position.height));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in the JSON file named by PLAYERPREFS_FILE, by default one in the user's local data
	/// folder; written by Save and when the application quits.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (!string.IsNullOrEmpty(path)) return path;
				string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				return Path.Combine(string.IsNullOrEmpty(data) ? Path.GetTempPath() : data, "soccer-game", "playerprefs.json");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return values;
			}
		}

		static string Get(string key, string kind)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, "f:"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>Loads from the Resources folder beside the program: a .png as a Texture2D (its size read
	/// from the PNG header), a .txt as a TextAsset.</summary>
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance == typeof(TextAsset))
				return File.Exists(file + ".txt") ? new TextAsset { name = path, text = File.ReadAllText(file + ".txt") } : null;
			if (!File.Exists(file + ".png")) return null;
			byte[] header = new byte[24];
			using (FileStream s = File.OpenRead(file + ".png")) s.ReadExactly(header, 0, 24);
			return new Texture2D(BigEndian(header, 16), BigEndian(header, 20)) { name = path };
		}

		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}
}
