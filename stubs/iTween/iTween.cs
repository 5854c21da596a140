// Stand-in for iTween: ValueTo and MoveTo tweens that run per frame and send their callbacks by name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutExpo, easeOutExpo, easeInExpo }

	private Hashtable args;
	private bool isMove;
	private float from;
	private float to;
	private Vector3 startPosition;
	private float elapsed;
	private bool running;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Sends the value from "from" to "to" to the target's "onUpdate" each frame.</summary>
	public static void ValueTo (GameObject target, Hashtable args) { launch(target, args, false); }

	/// <summary>Moves the target's world position to "position".</summary>
	public static void MoveTo (GameObject target, Hashtable args) { launch(target, args, true); }

	private static void launch (GameObject target, Hashtable args, bool isMove) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.isMove = isMove;
		if (!isMove) {
			tween.from = Convert.ToSingle(args["from"]);
			tween.to = Convert.ToSingle(args["to"]);
		}
	}

	void Update () {
		if (!running) {
			running = true;
			startPosition = transform.position;
			callback("onStart", null);
		}
		elapsed += args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		// Progress is always linear here: no ease type and no "delay" from the arguments is ever
		// applied, unlike iTween, which waits out the delay and then shapes the value by the
		// chosen easing curve.
		float t = time <= 0 ? 1 : Math.Min(1, elapsed / time);
		if (isMove) {
			transform.position = Vector3.Lerp(startPosition, (Vector3)args["position"], t);
		} else {
			callback("onUpdate", from + (to - from) * t);
		}
		if (t < 1) return;
		callback("onComplete", null);
		if ("loop".Equals(args["loopType"])) {
			elapsed = 0;
		} else {
			Destroy(this);
		}
	}

	private void callback (string key, object value) {
		if (args.ContainsKey(key)) gameObject.SendMessage((string)args[key], value);
	}
}
