// Stand-in for the iTween tween library: a running tween is an iTween component on its target,
// moving linearly over its time after its delay and removing itself when done. Keys are read
// without regard to case; easing is not modelled.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	enum Kind { move, rotate, value, punch }

	Kind kind;
	Hashtable args;
	float startClock, delay, duration;
	bool realTime, begun;
	Vector3 from, to;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.move, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.rotate, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.value, args); }
	/// <summary>Leaves the scale as it was.</summary>
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.punch, args); }

	/// <summary>Stops every running tween.</summary>
	public static void Stop()
	{
		foreach (GameObject go in Engine.SceneObjects.ToArray())
			foreach (iTween tween in go.GetComponents<iTween>()) DestroyImmediate(tween);
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		// A new move, rotation or punch replaces the one of its kind already on the object.
		if (kind != Kind.value)
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind) DestroyImmediate(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.realTime = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.startClock = tween.Clock();
		tween.delay = Number(args, "delay", 0);
		tween.duration = Number(args, "time", 1);
		if (kind == Kind.value)
		{
			tween.fromValue = Number(args, "from", 0);
			tween.toValue = Number(args, "to", 0);
		}
	}

	float Clock() { return realTime ? Time.realtimeSinceStartup : Time.time; }

	// The object that gets the message named under key: the key's target where one is given, else this one.
	GameObject Receiver(string key) { return args.ContainsKey(key + "target") ? (GameObject)args[key + "target"] : gameObject; }

	bool IsLocal() { return args.ContainsKey("islocal") && (bool)args["islocal"]; }

	void Begin()
	{
		begun = true;
		if (kind == Kind.move)
		{
			from = IsLocal() ? transform.localPosition : transform.position;
			to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		}
		else if (kind == Kind.rotate)
		{
			from = transform.rotation.eulerAngles;
			to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		}
	}

	void Update()
	{
		float t = (Clock() - startClock - delay) / Math.Max(duration, 0.0001f);
		if (t < 0) return;
		if (!begun) Begin();
		if (t >= 1 && kind == Kind.punch && args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.loop)
		{
			startClock = Clock();
			return;
		}
		Apply(Math.Min(t, 1f));
		if (t < 1) return;
		DestroyImmediate(this);
		if (args.ContainsKey("oncomplete"))
			Receiver("oncomplete").SendMessage((string)args["oncomplete"]);
	}

	void Apply(float t)
	{
		switch (kind)
		{
			case Kind.move:
				if (IsLocal()) transform.localPosition = Vector3.Lerp(from, to, t);
				else transform.position = Vector3.Lerp(from, to, t);
				break;
			case Kind.rotate:
				Vector3 e = Vector3.Lerp(from, to, t);
				transform.rotation = Quaternion.Euler(e.x, e.y, e.z);
				break;
			case Kind.value:
				if (args.ContainsKey("onupdate"))
					Receiver("onupdate").SendMessage((string)args["onupdate"], fromValue + (toValue - fromValue) * t);
				break;
		}
	}
}
