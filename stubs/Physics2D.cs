// Stand-in for the Unity engine's 2D physics (UnityEngine): plain bodies that move by their velocity
// with linear drag and no gravity, and circle triggers that tell both objects when they start to overlap.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		const float SleepSpeed = 0.05f, SleepTime = 0.5f, FixedStep = 0.02f, Mass = 1;

		Vector2 _velocity;
		internal float slowTime;

		public float drag;

		public Vector2 velocity
		{
			get { return _velocity; }
			set { _velocity = value; if (value.magnitude > SleepSpeed) slowTime = 0; }
		}

		/// <summary>F / mass over one fixed step of 0.02 s; wakes the body.</summary>
		public void AddForce(Vector2 force)
		{
			_velocity = _velocity + force * (FixedStep / Mass);
			slowTime = 0;
		}

		/// <summary>Once its speed has stayed under the threshold for half a second.</summary>
		public bool IsSleeping() { return slowTime >= SleepTime; }

		internal void Step(float dt)
		{
			transform.position = transform.position + (Vector3)(_velocity * dt);
			_velocity = _velocity * Mathf.Clamp01(1 - drag * dt);
			slowTime = _velocity.magnitude < SleepSpeed ? slowTime + dt : 0;
		}
	}

	public class Collider2D : Behaviour { }

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public static class Physics2D
	{
		internal static HashSet<(CircleCollider2D, CircleCollider2D)> overlaps = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		internal static void Step(float dt)
		{
			List<CircleCollider2D> circles = new List<CircleCollider2D>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null && dt > 0) body.Step(dt);
				foreach (CircleCollider2D c in go.GetComponents<CircleCollider2D>())
					if (c.enabled) circles.Add(c);
			}
			HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < circles.Count; i++)
				for (int j = i + 1; j < circles.Count; j++)
				{
					CircleCollider2D a = circles[i], b = circles[j];
					Vector2 d = (Vector2)(a.transform.position - b.transform.position);
					if (d.magnitude >= a.radius + b.radius) continue;
					now.Add((a, b));
					if (overlaps.Contains((a, b))) continue;
					Engine.SendTo(a.gameObject, "OnTriggerEnter2D", b);
					Engine.SendTo(b.gameObject, "OnTriggerEnter2D", a);
				}
			overlaps = now;
		}
	}
}
