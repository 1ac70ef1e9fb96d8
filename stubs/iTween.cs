// Working replacement for iTween, the tweening library: the tweens, keys and eases the scripts use,
// each one a component on the tweened object that steps in Update and removes itself at the end.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInCubic,
		easeOutCubic,
		easeOutSine
	}

	private enum Kind
	{
		Move,
		Scale,
		Rotate,
		Color,
		Value
	}

	private Kind kind;
	private bool reverse;
	private bool by;
	private Hashtable args;
	private float time = 1f;
	private float delay;
	private float elapsed;
	private bool begun;
	/// <summary>
	/// Without an easetype the tween runs linear; iTween's default ease is easeOutExpo.
	/// </summary>
	private EaseType ease = EaseType.linear;
	private bool local;
	internal bool ignoreTimeScale;
	private Vector3 from;
	private Vector3 to;
	private Color fromColor;
	private Color toColor;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false).by = true; }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, false); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, true); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, false); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, true); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }

	private static iTween Launch(GameObject target, Hashtable args, Kind kind, bool reverse)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.reverse = reverse;
		tween.args = args;
		if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("islocal")) tween.local = (bool)args["islocal"];
		if (args.ContainsKey("ignoretimescale")) tween.ignoreTimeScale = (bool)args["ignoretimescale"];
		if (args["easetype"] is EaseType e)
			tween.ease = e;
		else if (args["easetype"] is string s)
			tween.ease = (EaseType)Enum.Parse(typeof(EaseType), s);
		return tween;
	}

	private void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!begun)
		{
			begun = true;
			Begin();
		}
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		Apply(Ease(t));
		if (t >= 1f)
		{
			Destroy(this);
			if (args.ContainsKey("oncomplete"))
			{
				// The completion target is a GameObject; without one, the tweened object takes the call.
				GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				// No oncompleteparams is passed; iTween hands it to the method.
				receiver.SendMessage((string)args["oncomplete"]);
			}
		}
	}

	private float Ease(float t)
	{
		switch (ease)
		{
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			return (t - 1) * (t - 1) * (t - 1) + 1;
		case EaseType.easeOutSine:
			return (float)Math.Sin(t * Math.PI / 2);
		default:
			return t;
		}
	}

	/// <summary>
	/// Takes the start from the object when the delay is over; a From tween swaps start and end.
	/// </summary>
	private void Begin()
	{
		switch (kind)
		{
		case Kind.Move:
			from = local ? transform.localPosition : transform.position;
			break;
		case Kind.Scale:
			from = transform.localScale;
			break;
		case Kind.Rotate:
			from = transform.localEulerAngles;
			break;
		case Kind.Color:
			Graphic graphic = GetComponent<Graphic>();
			Renderer renderer = GetComponent<Renderer>();
			fromColor = graphic != null ? graphic.color : renderer != null && renderer.material != null ? renderer.material.color : Color.white;
			toColor = args.ContainsKey("color") ? (Color)args["color"] : fromColor;
			if (args.ContainsKey("alpha"))
				toColor.a = Convert.ToSingle(args["alpha"]);
			break;
		case Kind.Value:
			// Only Vector2 ends are read; iTween's ValueTo also takes floats, Vector3s, colours
			// and rects, which fail these casts.
			from = (Vector2)args["from"];
			to = (Vector2)args["to"];
			break;
		}
		if (kind == Kind.Move || kind == Kind.Scale || kind == Kind.Rotate)
		{
			Vector3 given = args.ContainsKey("position") ? (Vector3)args["position"] : by ? Vector3.zero : from;
			if (args.ContainsKey("x")) given.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) given.y = Convert.ToSingle(args["y"]);
			if (args.ContainsKey("z")) given.z = Convert.ToSingle(args["z"]);
			to = by ? from + given * 360f : given;
		}
		if (reverse)
		{
			Vector3 v = from;
			from = to;
			to = v;
			Color c = fromColor;
			fromColor = toColor;
			toColor = c;
		}
	}

	private void Apply(float t)
	{
		Vector3 v = Vector3.Lerp(from, to, t);
		switch (kind)
		{
		case Kind.Move:
			if (local)
				transform.localPosition = v;
			else
				transform.position = v;
			break;
		case Kind.Scale:
			transform.localScale = v;
			break;
		case Kind.Rotate:
			transform.localEulerAngles = v;
			break;
		case Kind.Color:
			Color color = Color.Lerp(fromColor, toColor, t);
			foreach (Graphic graphic in GetComponents<Graphic>())
				graphic.color = color;
			foreach (Renderer renderer in GetComponents<Renderer>())
				if (renderer.material != null)
					renderer.material.color = color;
			break;
		case Kind.Value:
			// No onupdatetarget is read, so values always go to the tweened object; iTween sends
			// them to that target.
			gameObject.SendMessage((string)args["onupdate"], (Vector2)v);
			break;
		}
	}
}
