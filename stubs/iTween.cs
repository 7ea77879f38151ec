// Stand-in for the iTween tween library: MoveTo moves an object to "position" over "time" seconds
// (1 s when not given), frame by frame, as a component on that object; Stop removes its tweens.
using System.Collections;
using UnityEngine;

public sealed class iTween : MonoBehaviour
{
	Vector3 from, to;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, duration > 0 ? elapsed / duration : 1);
		if (elapsed >= duration) Stop(gameObject);
	}
}
