// Stand-in for the iTween tweening asset: each call adds an iTween component to the target that moves, scales, rotates,
// shakes, colours/fades or tweens a value over Time.deltaTime on the player loop, then calls "oncomplete" on its target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuint,
		easeInSine, easeOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeOutCirc, easeInOutCirc,
		linear, easeOutBounce, easeInBack, easeOutBack, easeOutElastic,
	}

	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> s_tweens = new List<iTween>();

	public float time = 1f;

	string kind;		// "move", "scale", "rotate", "shake", "color", "value"
	string method;		// "to", "from", "add", "by"
	Hashtable args;
	float delay, elapsed;
	bool started, reverse, stopped;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	bool isLocal;
	Vector3 v0, v1;
	Quaternion q0;
	Vector3[] path;
	float f0, f1;
	bool intValue;
	Material[] materials;
	Color[] colors0;
	Color c1;

	// ---- public calls ----

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		// Odd-length input is logged, and an empty table comes back; iTween's own Hash returns
		// null in that case.
		if (args.Length % 2 != 0) { Debug.LogError("iTween: Hash needs pairs of key and value."); return h; }
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "rotate", "from"); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color", "fade"); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

	// Pre-warming a target has nothing to load here; the first tween on it starts as any other.
	public static void Init(GameObject target) { }

	// The *Update calls move a step toward the target each time they are called (meant to be called every frame).
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		Hashtable a = Clean(args);
		bool local = GetBool(a, "islocal", false);
		Transform t = target.transform;
		Vector3 from = local ? t.localPosition : t.position;
		Vector3 to = TargetVector(a, "position", from, local, false);
		// Each call covers a straight fraction, deltaTime / time, of the remaining gap; iTween
		// smooth-damps each axis over time instead.
		Vector3 next = from + (to - from) * Step(a);
		if (local) t.localPosition = next; else t.position = next;
	}

	public static void RotateUpdate(GameObject target, Vector3 rotation, float time)
	{
		Transform t = target.transform;
		Vector3 e = t.eulerAngles;
		float k = Step(Hash("time", time));
		// Each call turns by the same fraction on each angle, where iTween uses a smooth-damped
		// angle.
		t.eulerAngles = new Vector3(LerpAngle(e.x, rotation.x, k), LerpAngle(e.y, rotation.y, k), LerpAngle(e.z, rotation.z, k));
	}

	public static void Stop()
	{
		foreach (iTween t in s_tweens.ToArray()) t.Dispose();
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren) for (int i = 0; i < target.transform.childCount; i++) Stop(target.transform.GetChild(i).gameObject, true);
	}

	// ---- set-up ----

	static void Launch(GameObject target, Hashtable args, string kind, string method)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.method = method;
		t.args = Clean(args);
		// Only "time" sets the length; iTween's "speed" and "ignoretimescale" keys are not read,
		// so every tween runs on scaled Time.deltaTime.
		t.time = GetFloat(t.args, "time", 1f);
		t.delay = GetFloat(t.args, "delay", 0f);
		t.isLocal = GetBool(t.args, "islocal", false);
		if (t.args.ContainsKey("easetype")) t.ease = ToEnum<EaseType>(t.args["easetype"]);
		if (t.args.ContainsKey("looptype")) t.loop = ToEnum<LoopType>(t.args["looptype"]);
		s_tweens.Add(t);
	}

	// Keys are matched without regard to case ("easeType", "Scale" work as "easetype", "scale").
	static Hashtable Clean(Hashtable args)
	{
		Hashtable h = new Hashtable(args.Count);
		foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}

	static T ToEnum<T>(object v) where T : struct
	{
		if (v is T) return (T)v;
		return (T)Enum.Parse(typeof(T), v.ToString(), true);
	}

	static float GetFloat(Hashtable a, string key, float def) { return a.ContainsKey(key) ? Convert.ToSingle(a[key]) : def; }
	static bool GetBool(Hashtable a, string key, bool def) { return a.ContainsKey(key) ? Convert.ToBoolean(a[key]) : def; }

	static float Step(Hashtable a)
	{
		float t = GetFloat(a, "time", 1f);
		return t <= 0f ? 1f : Clamp01(Time.deltaTime / t);
	}

	// A Vector3 / Transform / Quaternion under key, else the current value with "x"/"y"/"z" replaced (or added when relative).
	static Vector3 TargetVector(Hashtable a, string key, Vector3 current, bool local, bool rotation)
	{
		if (a.ContainsKey(key))
		{
			object v = a[key];
			if (v is Transform)
			{
				Transform tr = (Transform)v;
				if (rotation) return local ? tr.localEulerAngles : tr.eulerAngles;
				if (key == "scale") return tr.localScale;
				return local ? tr.localPosition : tr.position;
			}
			if (v is Quaternion) return ((Quaternion)v).eulerAngles;
			return (Vector3)v;
		}
		Vector3 r = current;
		if (a.ContainsKey("x")) r.x = GetFloat(a, "x", 0f);
		if (a.ContainsKey("y")) r.y = GetFloat(a, "y", 0f);
		if (a.ContainsKey("z")) r.z = GetFloat(a, "z", 0f);
		return r;
	}

	static Vector3 AxisAmount(Hashtable a, string key)
	{
		if (a.ContainsKey(key)) return (Vector3)a[key];
		return new Vector3(GetFloat(a, "x", 0f), GetFloat(a, "y", 0f), GetFloat(a, "z", 0f));
	}

	// ---- player loop ----

	void Update()
	{
		if (stopped || kind == null) return;
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0f ? 1f : Clamp01(elapsed / time);
		Apply(Ease(ease, reverse ? 1f - p : p));
		if (p >= 1f) Complete();
	}

	void OnDestroy() { s_tweens.Remove(this); }

	void Dispose()
	{
		stopped = true;
		s_tweens.Remove(this);
		Destroy(this);
	}

	// Reads the start values when the delay has run out; a newer running tween of the same kind and method replaces an older one.
	void Begin()
	{
		// No "onstart" callback is sent here, unlike iTween.
		started = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.started && !other.stopped && other.kind == kind && other.method == method) other.Dispose();

		Transform t = transform;
		switch (kind)
		{
			case "move":
				v0 = isLocal ? t.localPosition : t.position;
				// Path options such as "orienttopath" and "looktarget" have no effect here; the
				// object only moves along the curve.
				if (args.ContainsKey("path")) { BeginPath(); break; }
				if (method == "add")
				{
					// Added along the object's own axes, as a self-space translate.
					Vector3 d = (isLocal ? t.localRotation : t.rotation) * AxisAmount(args, "amount");
					v1 = v0 + d;
				}
				else v1 = TargetVector(args, "position", v0, isLocal, false);
				// iTween's *From calls put the object at the from value straight away, before any
				// delay; here the object stays where it is until the delay has run out.
				if (method == "from") Swap();
				break;
			case "scale":
				v0 = t.localScale;
				v1 = TargetVector(args, "scale", v0, true, false);
				if (method == "from") Swap();
				break;
			case "rotate":
				v0 = isLocal ? t.localEulerAngles : t.eulerAngles;
				q0 = t.localRotation;
				if (method == "by") v1 = AxisAmount(args, "amount") * 360f;
				else if (method == "add") v1 = AxisAmount(args, "amount");
				else
				{
					v1 = TargetVector(args, "rotation", v0, isLocal, true);
					if (method == "from") Swap();
				}
				break;
			case "shake":
				v0 = isLocal ? t.localPosition : t.position;
				v1 = AxisAmount(args, "amount");
				break;
			case "color":
				List<Material> list = new List<Material>();
				foreach (Renderer r in GetComponentsInChildren<Renderer>()) list.AddRange(r.materials);
				materials = list.ToArray();
				colors0 = new Color[materials.Length];
				for (int i = 0; i < materials.Length; i++) colors0[i] = materials[i].color;
				c1 = args.ContainsKey("color") ? (Color)args["color"] : Color.white;
				break;
			case "value":
				// Only numbers are read here; iTween's ValueTo also tweens Vector2, Vector3, Color
				// and Rect values.
				intValue = args["from"] is int && args["to"] is int;
				f0 = Convert.ToSingle(args["from"]);
				f1 = Convert.ToSingle(args["to"]);
				break;
		}
	}

	void Swap()
	{
		Vector3 s = v0; v0 = v1; v1 = s;
	}

	// "movetopath" false starts the path at its first node; otherwise the current position is put in front of it.
	void BeginPath()
	{
		Vector3[] nodes = (Vector3[])args["path"];
		bool fromHere = GetBool(args, "movetopath", true);
		List<Vector3> p = new List<Vector3>();
		if (fromHere) p.Add(v0);
		p.AddRange(nodes);
		path = p.ToArray();
	}

	void Apply(float e)
	{
		Transform t = transform;
		switch (kind)
		{
			case "move":
				Vector3 pos = path != null ? PathPoint(path, e) : v0 + (v1 - v0) * e;
				if (isLocal) t.localPosition = pos; else t.position = pos;
				break;
			case "scale":
				t.localScale = v0 + (v1 - v0) * e;
				break;
			case "rotate":
				if (method == "by" || method == "add") t.localRotation = q0 * Quaternion.Euler(v1 * e);
				else
				{
					Vector3 r = new Vector3(LerpAngle(v0.x, v1.x, e), LerpAngle(v0.y, v1.y, e), LerpAngle(v0.z, v1.z, e));
					if (isLocal) t.localEulerAngles = r; else t.eulerAngles = r;
				}
				break;
			case "shake":
				// Full amount at first, shrinking to none; the object ends where it started.
				float k = 1f - Clamp01(elapsed / Math.Max(time, 1e-5f));
				Vector3 off = k <= 0f ? Vector3.zero : new Vector3(UnityEngine.Random.Range(-v1.x, v1.x), UnityEngine.Random.Range(-v1.y, v1.y), UnityEngine.Random.Range(-v1.z, v1.z)) * k;
				if (isLocal) t.localPosition = v0 + off; else t.position = v0 + off;
				break;
			case "color":
				for (int i = 0; i < materials.Length; i++)
				{
					Color c = colors0[i];
					Color to = method == "fade" ? new Color(c.r, c.g, c.b, GetFloat(args, "alpha", 0f)) : c1;
					materials[i].color = new Color(c.r + (to.r - c.r) * e, c.g + (to.g - c.g) * e, c.b + (to.b - c.b) * e, c.a + (to.a - c.a) * e);
				}
				break;
			case "value":
				float v = f0 + (f1 - f0) * e;
				// Only value tweens send "onupdate" here; iTween sends it every frame for every
				// kind of tween.
				Send("onupdate", intValue ? (object)(int)Math.Round(v) : v);
				break;
		}
	}

	static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }

	// Turns the short way round, as iTween's rotations do.
	static float LerpAngle(float a, float b, float e)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f; else if (d < -180f) d += 360f;
		return a + d * e;
	}

	// Catmull-Rom curve through the nodes, the ends doubled.
	static Vector3 PathPoint(Vector3[] pts, float e)
	{
		if (pts.Length == 1) return pts[0];
		int sections = pts.Length - 1;
		int cur = Math.Min((int)Math.Floor(e * sections), sections - 1);
		if (cur < 0) cur = 0;
		float u = e * sections - cur;
		// iTween extends each end by mirroring its neighbour, so the first control point is p0 +
		// (p0 − p1). Here the end node is repeated, so the curve bends a little differently near
		// the first and last nodes.
		Vector3 a = pts[Math.Max(cur - 1, 0)], b = pts[cur], c = pts[cur + 1], d = pts[Math.Min(cur + 2, sections)];
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	void Complete()
	{
		if (loop == LoopType.none)
		{
			Dispose();
		}
		else
		{
			elapsed = 0f;
			if (loop == LoopType.pingPong) reverse = !reverse;
		}
		Send("oncomplete", args["oncompleteparams"]);
	}

	// Calls the method named under key on every MonoBehaviour of key+"target" (default: this object), as SendMessage
	// without requiring a receiver.
	void Send(string key, object value)
	{
		string name = args[key] as string;
		GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
		if (name == null || receiver == null) return;
		foreach (MonoBehaviour mb in receiver.GetComponents<MonoBehaviour>())
		{
			for (Type ty = mb.GetType(); ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
			{
				MethodInfo m = null;
				foreach (MethodInfo c in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] call = new object[ps.Length];
				if (ps.Length == 1) call[0] = value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType);
				m.Invoke(mb, call);
				break;
			}
		}
	}

	// ---- easing curves (e in 0..1) ----

	static float Ease(EaseType type, float e)
	{
		switch (type)
		{
			case EaseType.linear: return e;
			case EaseType.easeInQuad: return e * e;
			case EaseType.easeOutQuad: return e * (2f - e);
			case EaseType.easeInOutQuad: return e < .5f ? 2f * e * e : -1f + (4f - 2f * e) * e;
			case EaseType.easeInCubic: return e * e * e;
			case EaseType.easeOutCubic: { float f = e - 1f; return f * f * f + 1f; }
			case EaseType.easeInOutCubic: return e < .5f ? 4f * e * e * e : (e - 1f) * (2f * e - 2f) * (2f * e - 2f) + 1f;
			case EaseType.easeInQuint: return e * e * e * e * e;
			case EaseType.easeInSine: return 1f - MathF.Cos(e * MathF.PI / 2f);
			case EaseType.easeOutSine: return MathF.Sin(e * MathF.PI / 2f);
			case EaseType.easeInExpo: return e <= 0f ? 0f : MathF.Pow(2f, 10f * (e - 1f));
			case EaseType.easeOutExpo: return e >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * e);
			case EaseType.easeInOutExpo:
				if (e <= 0f || e >= 1f) return e;
				return e < .5f ? MathF.Pow(2f, 20f * e - 10f) / 2f : (2f - MathF.Pow(2f, -20f * e + 10f)) / 2f;
			case EaseType.easeOutCirc: return MathF.Sqrt(1f - (e - 1f) * (e - 1f));
			case EaseType.easeInOutCirc:
				return e < .5f ? (1f - MathF.Sqrt(1f - 4f * e * e)) / 2f : (MathF.Sqrt(1f - (2f * e - 2f) * (2f * e - 2f)) + 1f) / 2f;
			case EaseType.easeOutBounce:
				if (e < 1f / 2.75f) return 7.5625f * e * e;
				if (e < 2f / 2.75f) { e -= 1.5f / 2.75f; return 7.5625f * e * e + .75f; }
				if (e < 2.5f / 2.75f) { e -= 2.25f / 2.75f; return 7.5625f * e * e + .9375f; }
				e -= 2.625f / 2.75f; return 7.5625f * e * e + .984375f;
			case EaseType.easeInBack: return e * e * (2.70158f * e - 1.70158f);
			case EaseType.easeOutBack: { float f = e - 1f; return f * f * (2.70158f * f + 1.70158f) + 1f; }
			case EaseType.easeOutElastic:
				if (e <= 0f || e >= 1f) return e;
				return MathF.Pow(2f, -10f * e) * MathF.Sin((e * 10f - .75f) * (2f * MathF.PI / 3f)) + 1f;
		}
		return e;
	}
}
