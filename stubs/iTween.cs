// Replaces iTween, the tweening library the scripts drive through CustomTween. This is a plain
// stand-in written from those callers, not the library's own code. Each static call adds an iTween
// component to the tweened object; its Update moves the value from start to end over "time"
// seconds after "delay" seconds, using Time.deltaTime. At the end the exact end value is set and
// "oncomplete" is sent to "oncompletetarget" (else the tweened object). A new tween of the same
// kind (move, scale, rotate, colour) on an object replaces the running one without its callback.
// The "name" and "ignoretimescale" keys are accepted and not needed here (time scale stays 1).
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeOutQuint, easeInExpo, easeOutExpo, easeInBounce, easeOutElastic }
	public enum LoopType { none, pingPong }

	enum Kind { Move, Scale, Rotate, Color }
	enum Mode { To, From, By }

	const float Eps = 0.0001f;

	Kind kind;
	Mode mode;
	Hashtable args;
	bool local, begun, stopped;
	float duration = 1f, delay, clock;
	EaseType ease = EaseType.linear;
	LoopType loop = LoopType.none;
	Vector3 vStart, vEnd, vDelta;
	Vector3[] points;
	Color cStart, cEnd;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.To); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.From); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.To); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.From); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.To); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.From); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.By); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, Mode.To); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, Mode.From); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, Mode.To); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, Mode.From); }

	static void Launch(GameObject target, Hashtable args, Kind kind, Mode mode)
	{
		if (target == null) return;
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind && !old.stopped) { old.stopped = true; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.Setup(args, kind, mode);
	}

	void Setup(Hashtable a, Kind k, Mode m)
	{
		args = a; kind = k; mode = m;
		if (a.Contains("time")) duration = F(a["time"]);
		if (a.Contains("delay")) delay = F(a["delay"]);
		if (a.Contains("islocal")) local = Convert.ToBoolean(a["islocal"]);
		ease = Parse(a["easetype"], EaseType.linear);
		loop = Parse(a["looptype"], LoopType.none);
		if (mode == Mode.From)
		{
			// Put the object at the given value now and tween back to where it was.
			if (kind == Kind.Color) { cEnd = ReadColor(); cStart = TargetColor(cEnd); WriteColor(cStart); }
			else { vEnd = ReadVector(); vStart = TargetVector(vEnd); WriteVector(vStart); }
			SetDelta();
			begun = true;
		}
	}

	void Begin()
	{
		begun = true;
		if (kind == Kind.Color) { cStart = ReadColor(); cEnd = TargetColor(cStart); return; }
		vStart = ReadVector();
		// "path" is followed point by point; "position" is one end point.
		Vector3[] path = args["path"] as Vector3[];
		if (kind == Kind.Move && path != null && path.Length > 0)
		{
			points = new Vector3[path.Length + 1];
			points[0] = vStart;
			Array.Copy(path, 0, points, 1, path.Length);
			vEnd = path[path.Length - 1];
		}
		else if (kind == Kind.Move && args.Contains("position")) vEnd = (Vector3)args["position"];
		else vEnd = TargetVector(vStart);
		SetDelta();
	}

	void SetDelta()
	{
		vDelta = vEnd - vStart;
		if (kind == Kind.Rotate && mode != Mode.By)
			vDelta = new Vector3(Turn(vStart.x, vEnd.x), Turn(vStart.y, vEnd.y), Turn(vStart.z, vEnd.z));
	}

	void Update()
	{
		if (stopped) return;
		clock += Time.deltaTime;
		if (!begun)
		{
			if (clock < delay - Eps) return;
			Begin();
		}
		if (clock - delay < duration - Eps)
		{
			Apply(Ease(ease, Clamp01((clock - delay) / duration)));
			return;
		}
		// The end: set the exact end value; pingPong goes back the same way, without end.
		if (kind == Kind.Color) WriteColor(cEnd); else WriteVector(vEnd);
		if (loop == LoopType.pingPong)
		{
			clock = delay;
			Vector3 v = vStart; vStart = vEnd; vEnd = v; vDelta = vDelta * -1f;
			Color c = cStart; cStart = cEnd; cEnd = c;
			if (points != null) Array.Reverse(points);
			return;
		}
		stopped = true;
		Destroy(this);
		object method = args["oncomplete"];
		if (method == null || method.ToString() == "") return;
		object given = args["oncompletetarget"];
		GameObject receiver = given == null ? gameObject : given as GameObject;
		if (receiver != null) receiver.SendMessage(method.ToString(), null, SendMessageOptions.DontRequireReceiver);
	}

	void Apply(float e)
	{
		if (kind == Kind.Color)
		{
			WriteColor(new Color(cStart.r + (cEnd.r - cStart.r) * e, cStart.g + (cEnd.g - cStart.g) * e,
				cStart.b + (cEnd.b - cStart.b) * e, cStart.a + (cEnd.a - cStart.a) * e));
		}
		else if (points != null) WriteVector(AlongPath(Clamp01(e)));
		else WriteVector(vStart + vDelta * e);
	}

	Vector3 AlongPath(float e)
	{
		float total = 0f;
		for (int i = 1; i < points.Length; i++) total += (points[i] - points[i - 1]).magnitude;
		if (total <= 0f) return points[points.Length - 1];
		float left = e * total;
		for (int i = 1; i < points.Length; i++)
		{
			float len = (points[i] - points[i - 1]).magnitude;
			if (len > 0f && left <= len) return points[i - 1] + (points[i] - points[i - 1]) * (left / len);
			left -= len;
		}
		return points[points.Length - 1];
	}

	// End value from the start value: x/y/z replace those axes (RotateBy adds x/y/z whole turns).
	Vector3 TargetVector(Vector3 from)
	{
		if (mode == Mode.By)
			return from + new Vector3(Axis("x", 0f), Axis("y", 0f), Axis("z", 0f)) * 360f;
		return new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z));
	}

	Color TargetColor(Color from)
	{
		Color c = args["color"] is Color ? (Color)args["color"] : from;
		if (args.Contains("alpha")) c = new Color(c.r, c.g, c.b, F(args["alpha"]));
		return c;
	}

	float Axis(string key, float fallback) { return args.Contains(key) ? F(args[key]) : fallback; }

	Vector3 ReadVector()
	{
		Transform t = transform;
		if (kind == Kind.Scale) return t.localScale;
		if (kind == Kind.Rotate) return local ? t.localEulerAngles : t.eulerAngles;
		return local ? t.localPosition : t.position;
	}

	void WriteVector(Vector3 v)
	{
		Transform t = transform;
		if (kind == Kind.Scale) t.localScale = v;
		else if (kind == Kind.Rotate) { if (local) t.localEulerAngles = v; else t.eulerAngles = v; }
		else if (local) t.localPosition = v;
		else t.position = v;
	}

	Color ReadColor()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null) return sprite.color;
		TextMesh text = GetComponent<TextMesh>();
		if (text != null) return text.color;
		Renderer r = GetComponent<Renderer>();
		return r != null ? r.material.color : new Color(1f, 1f, 1f, 1f);
	}

	void WriteColor(Color c)
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null) { sprite.color = c; return; }
		TextMesh text = GetComponent<TextMesh>();
		if (text != null) { text.color = c; return; }
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.material.color = c;
	}

	// Shortest turn from one angle to another, in degrees.
	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float F(object o) { return Convert.ToSingle(o, CultureInfo.InvariantCulture); }

	static T Parse<T>(object o, T fallback) where T : struct
	{
		if (o is T) return (T)o;
		T value;
		if (o != null && Enum.TryParse(o.ToString(), true, out value)) return value;
		return fallback;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeOutQuint: return 1f - Pow(1f - t, 5f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Pow(2f, -10f * t);
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutElastic: return Elastic(t);
			default: return t;
		}
	}

	static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }

	static float Pow(float x, float p) { return (float)Math.Pow(x, p); }

	// Rises to 1 and then springs around it, settling at 1.
	static float Elastic(float t)
	{
		if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
		return Pow(2f, -10f * t) * (float)Math.Sin((t - 0.075f) * 2f * Math.PI / 0.3f) + 1f;
	}

	// Falls onto 1 and bounces three times with smaller hops.
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
