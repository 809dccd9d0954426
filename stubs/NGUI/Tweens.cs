// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): each runs from `from` to `to` over `duration`
// seconds of simulated time (after `delay`) in Update while enabled, then runs onFinished and disables itself.
// Like NGUI, an enabled tween plays as soon as its object is active; disable it to keep it waiting.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	// The tween whose onFinished is running.
	public static UITweener current;

	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mWait;

	void Update() {
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f) {
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = before; }
		} else {
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished) {
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }
	public void Play(bool forward) {
		mDirection = forward ? 1f : -1f;
		if (!enabled) {
			mStarted = false;
			enabled = true;
		}
	}

	// Back to the start of the current direction (`from` forward, `to` in reverse), the delay waited again.
	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Plays toward `from` when it has moved away from it, else toward `to`.
	public void Toggle() {
		Play(!(mFactor > 0f));
	}

	// The tween of type T on go (added when missing), set to play once forward from 0 over duration seconds.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	public Vector3 value {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.LerpUnclamped(from, to, factor); }
	public void SetStartToCurrentValue() { from = value; }

	// Moves go's local position from where it is to pos over duration seconds.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value {
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.LerpUnclamped(from, to, factor); }
}

// Fades the widget or panel (UIRect) on the same object.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	public float value {
		get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : 1f; }
		set { UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.LerpUnclamped(from, to, factor); }
}
