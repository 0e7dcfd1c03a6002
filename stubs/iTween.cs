// Stands in for iTween, in the game's customised copy whose hash keys stand as constants in iTween.PARAM_LIST:
// a working replacement for MoveTo, ScaleTo, RotateTo and ValueTo. Each tween is an iTween component on its
// target, driven by Update, and removed when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuart,
		easeOutQuint,
		easeOutExpo,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutBounce
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	public static class PARAM_LIST
	{
		public const string X = "x";
		public const string Y = "y";
		public const string TIME = "time";
		public const string FROM = "from";
		public const string TO = "to";
		public const string EASE_TYPE = "easetype";
		public const string LOOP_TYPE = "looptype";
		public const string CALL_UPDATE_METHOD = "onupdate";
		public const string CALL_END_METHOD = "oncomplete";
	}

	private string type;
	private Hashtable args;
	private float time;
	private float delay;
	private float elapsed;
	private bool isLocal;
	private EaseType easeType;
	private LoopType loopType;
	private bool running;
	private bool reverse;
	private bool done;
	private Vector3 start;
	private Vector3 end;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		// A trailing odd argument is dropped without a word; iTween's Hash logs an error and
		// returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash.Add(args[i], args[i + 1]);
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	private static void Launch(GameObject target, string type, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		// Keys are case-insensitive ("easeType" and "easetype" are one key).
		tween.args = new Hashtable();
		foreach (DictionaryEntry e in args) {
			tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		// Keys not read in this method or Begin are ignored, such as speed, which iTween can use
		// to derive the duration in place of time.
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.isLocal = tween.args["islocal"] is bool && (bool)tween.args["islocal"];
		tween.easeType = tween.args["easetype"] is EaseType ? (EaseType)tween.args["easetype"] : EaseType.easeOutExpo;
		tween.loopType = tween.args["looptype"] is LoopType ? (LoopType)tween.args["looptype"] : LoopType.none;
	}

	void Update()
	{
		if (done) {
			return;
		}
		if (!running) {
			delay -= Time.deltaTime;
			if (delay > 1e-4f) {
				return;
			}
			Begin();
		}
		elapsed += Time.deltaTime;
		// The same tolerance as WaitForSeconds, so a tween of N frames' time ends on its Nth frame.
		float p = elapsed >= time - 1e-4f ? 1f : elapsed / time;
		Apply(reverse ? 1f - p : p);
		if (p < 1f) {
			return;
		}
		if (loopType == LoopType.none) {
			done = true;
			Destroy(this);
		} else {
			elapsed = 0f;
			if (loopType == LoopType.pingPong) {
				reverse = !reverse;
			}
		}
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	// The start values are taken when the tween starts, after its delay; a running tween of the same kind on
	// the object is stopped, as iTween does.
	private void Begin()
	{
		running = true;
		if (type != "value") {
			foreach (iTween other in GetComponents<iTween>()) {
				if (other != this && other.running && !other.done && other.type == type) {
					other.done = true;
					Destroy(other);
				}
			}
		}
		switch (type) {
		case "move":
			start = isLocal ? transform.localPosition : transform.position;
			end = Target("position", start);
			break;
		case "scale":
			start = transform.localScale;
			end = Target("scale", start);
			break;
		case "rotate":
			start = isLocal ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
			end = Target("rotation", start);
			// The shortest way round.
			end = start + new Vector3(Angle(end.x - start.x), Angle(end.y - start.y), Angle(end.z - start.z));
			break;
		default:
			// Only numeric from and to values are handled, on x alone; iTween's ValueTo also
			// tweens Vector2, Vector3, Color and Rect values.
			start = new Vector3(Float("from", 0f), 0f, 0f);
			end = new Vector3(Float("to", 0f), 0f, 0f);
			break;
		}
	}

	private void Apply(float p)
	{
		Vector3 v = start + (end - start) * (p >= 1f ? 1f : Ease(p));
		switch (type) {
		case "move":
			if (isLocal) {
				transform.localPosition = v;
			} else {
				transform.position = v;
			}
			break;
		case "scale":
			transform.localScale = v;
			break;
		case "rotate":
			if (isLocal) {
				transform.localRotation = Quaternion.Euler(v);
			} else {
				transform.rotation = Quaternion.Euler(v);
			}
			break;
		default:
			Send("onupdate", "onupdatetarget", v.x);
			break;
		}
	}

	private void Send(string key, string targetKey, object value)
	{
		string method = args[key] as string;
		if (method == null) {
			return;
		}
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	// Unspecified axes keep their current value.
	private Vector3 Target(string key, Vector3 v)
	{
		if (args[key] is Vector3) {
			v = (Vector3)args[key];
		}
		return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z));
	}

	private float Float(string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	private static float Angle(float d)
	{
		return ((d % 360f) + 540f) % 360f - 180f;
	}

	private float Ease(float t)
	{
		const float s = 1.70158f;
		const float s2 = s * 1.525f;
		switch (easeType) {
		case EaseType.linear:
			return t;
		case EaseType.easeOutQuart:
			t -= 1f;
			return 1f - t * t * t * t;
		case EaseType.easeOutQuint:
			t -= 1f;
			return t * t * t * t * t + 1f;
		case EaseType.easeOutExpo:
			return 1f - (float)Math.Pow(2.0, -10.0 * t);
		case EaseType.easeInBack:
			return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeInOutBack:
			t *= 2f;
			if (t < 1f) {
				return 0.5f * t * t * ((s2 + 1f) * t - s2);
			}
			t -= 2f;
			return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
		default:
			if (t < 1f / 2.75f) {
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
