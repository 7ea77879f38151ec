using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the start, as a user would have it: the same scenes, loop and commands, with its
/// PlayerPrefs and Facebook stand-in files in a folder of its own, and what it prints captured.</summary>
public sealed class Run : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly bool ownsFolder;
	bool ended;
	public readonly string Folder;

	public static string NewFolder() { return Directory.CreateTempSubdirectory("run").FullName; }

	public Run(string scene = "Game", string folder = null, string user = "player", Action before = null, int width = 1080, int height = 1920)
	{
		ownsFolder = folder == null;
		Folder = folder ?? NewFolder();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Folder, "prefs.json"));
		Environment.SetEnvironmentVariable("FB_STANDIN_FILE", Path.Combine(Folder, "fb.json"));
		Environment.SetEnvironmentVariable("FB_USER", user);
		// A new run of the program: the game's static state starts over, as in a new process.
		foreach (Type t in typeof(TapToShoot).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		Engine.Reset();
		Console.SetOut(output);
		if (before != null) before();
		Host.Start(scene, width, height);
	}

	/// <summary>Runs the commands; answers what they printed.</summary>
	public string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) ended |= !Host.Run(command);
		return output.ToString().Substring(from);
	}

	public string Screen { get { return Host.Screen(); } }
	public string Printed { get { return output.ToString(); } }
	public T Find<T>(string name) where T : Component { return Host.Find<T>(name); }

	/// <summary>The run ends as the user ends it: the app quits, unless it already has.</summary>
	public void Dispose()
	{
		if (!ended) Host.Run("quit");
		Console.SetOut(console);
		Assert.DoesNotContain("Exception", output.ToString());
		if (ownsFolder) Directory.Delete(Folder, true);
	}
}
