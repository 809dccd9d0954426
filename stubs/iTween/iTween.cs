// Stand-in for the iTween animation library (iTween): MoveTo / ScaleTo / RotateTo add an iTween component to the
// target that moves its world position, local scale or rotation (Euler angles, the short way round) to the goal
// over "time" seconds of simulated time with the "easeType" curve (default linear), then sends "oncomplete"
// to "oncompletetarget" (default the target). Hash keys are matched ignoring case. A new tween of the same kind
// on an object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutSine, easeOutBack }

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Vector3 from, to;
	float duration, elapsed;
	bool done;
	EaseType ease;
	string onComplete;
	GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Move, target.transform.position, (Vector3)args["position"], args);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Scale, target.transform.localScale, (Vector3)args["scale"], args);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
		Vector3 start = target.transform.eulerAngles;
		Vector3 goal = new Vector3(start.x + Delta(start.x, rotation.x), start.y + Delta(start.y, rotation.y), start.z + Delta(start.z, rotation.z));
		Launch(target, Kind.Rotate, start, goal, Hash("time", time));
	}

	static float Delta(float a, float b) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args) {
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.kind == kind) Destroy(old);
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.from = from;
		t.to = to;
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		t.onComplete = args["oncomplete"] as string;
		t.onCompleteTarget = args["oncompletetarget"] as GameObject;
		if (t.onCompleteTarget == null) t.onCompleteTarget = target;
	}

	void Update() {
		if (done) return;
		elapsed += Time.deltaTime;
		float k = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
		Apply(from + (to - from) * Curve(k));
		if (k < 1f) return;
		done = true;
		Destroy(this);
		if (onComplete != null && onCompleteTarget != null) onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}

	void Apply(Vector3 v) {
		if (kind == Kind.Move) transform.position = v;
		else if (kind == Kind.Scale) transform.localScale = v;
		else transform.rotation = Quaternion.Euler(v);
	}

	float Curve(float k) {
		switch (ease) {
		case EaseType.easeOutSine: return (float)Math.Sin(k * Math.PI / 2);
		case EaseType.easeOutBack: {
			const float s = 1.70158f;
			float u = k - 1f;
			return u * u * ((s + 1f) * u + s) + 1f;
		}
		default: return k;
		}
	}
}
