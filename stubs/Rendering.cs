// Stand-in for the Unity engine's assets, rendering and sound components (UnityEngine): textures,
// sprites, the animator, the camera and audio. Nothing is drawn or heard: the host prints what is shown,
// and a sound that plays is printed as a line "Audio: ...".
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
	}

	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class RuntimeAnimatorController : Object { }

	public sealed class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	public sealed class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>No animation plays.</summary>
		public void SetTrigger(string name) { }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("Audio: play " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying) Console.WriteLine("Audio: stop " + clip.name);
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip effect) { Console.WriteLine("Audio: " + effect.name); }
	}
}
