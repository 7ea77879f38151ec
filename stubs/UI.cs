// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events): texts, images,
// buttons and toggles with their events. A fixed advance per character stands in for the font.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> listeners = new List<Delegate>();

		/// <summary>A copy whose listeners on copied objects call the copies.</summary>
		internal UnityEventBase Remapped(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.listeners = listeners.Select(d => d.Target is Object && map.ContainsKey((Object)d.Target)
				? Delegate.CreateDelegate(d.GetType(), map[(Object)d.Target], d.Method) : d).ToList();
			return copy;
		}

		/// <summary>As in the engine, a listener that throws is logged and the others still run.</summary>
		protected void Call(params object[] args)
		{
			foreach (Delegate d in listeners.ToArray())
			{
				try { d.DynamicInvoke(args); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { Call(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { Call(arg0); }
	}
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
	}

	public struct TextGenerationSettings
	{
		public int fontSize;
	}

	public sealed class TextGenerator
	{
		public IList<UIVertex> verts { get; private set; }

		/// <summary>A quad per character, each fontSize / 2 wide, centred on the rect.</summary>
		public bool Populate(string str, TextGenerationSettings settings)
		{
			List<UIVertex> list = new List<UIVertex>();
			float advance = settings.fontSize / 2f, left = -str.Length * advance / 2, half = settings.fontSize / 2f;
			for (int i = 0; i < str.Length; i++)
				foreach (float x in new[] { left + i * advance, left + (i + 1) * advance })
					foreach (float y in new[] { -half, half })
						list.Add(new UIVertex { position = new Vector3(x, y, 0) });
			verts = list;
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public sealed class Text : Graphic
	{
		public string text = "";
		readonly TextGenerator generator = new TextGenerator();

		public TextGenerator cachedTextGenerator { get { return generator; } }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings { fontSize = 14 };
		}
	}

	public sealed class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public sealed class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public sealed class Toggle : MonoBehaviour
	{
		bool on = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		/// <summary>A change tells the listeners.</summary>
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}
}
