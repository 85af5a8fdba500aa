// Stand-in for the iTween animation library, not the real one: MoveTo moves an object linearly over "time"
// simulated seconds and then sends "oncomplete" to "oncompletetarget"; ShakePosition jitters it within "amount".
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear }

	class Tween
	{
		public GameObject target;
		public Vector3 from, to, amount;
		public float start, time;
		public bool shake;
		public Hashtable args;
	}

	static List<Tween> tweens = new List<Tween>();

	static iTween() { Engine.frameHooks += Update; }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static float Get(Hashtable h, string key, float otherwise) { return h.ContainsKey(key) ? System.Convert.ToSingle(h[key]) : otherwise; }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
		Add(new Tween { target = target, from = p, to = to, time = Get(args, "time", 1), args = args });
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Add(new Tween { target = target, from = target.transform.position, to = target.transform.position, amount = (Vector3)args["amount"], time = Get(args, "time", 1), shake = true, args = args });
	}

	public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == target); }

	static void Add(Tween tween)
	{
		tween.start = Engine.time;
		tweens.Add(tween);
	}

	static void Update()
	{
		foreach (Tween t in tweens.ToArray())
		{
			if (t.target == null) { tweens.Remove(t); continue; }
			float k = t.time <= 0 ? 1 : System.Math.Min(1, (Engine.time - t.start) / t.time);
			if (t.shake)
				t.target.transform.position = k < 1 ? t.from + new Vector3(Random.Range(-1f, 1f) * t.amount.x, Random.Range(-1f, 1f) * t.amount.y, Random.Range(-1f, 1f) * t.amount.z) : t.from;
			else
				t.target.transform.position = t.from + (t.to - t.from) * k;
			if (k < 1) continue;
			tweens.Remove(t);
			// iTween calls back the tweened object when "oncompletetarget" is absent and passes
			// "oncompleteparams"; this stub then sends nothing and never passes parameters.
			if (t.args.ContainsKey("oncomplete") && t.args.ContainsKey("oncompletetarget"))
				((GameObject)t.args["oncompletetarget"]).SendMessage((string)t.args["oncomplete"]);
		}
	}
}
