// Stand-in for LeanTween (no registry serves it): the tweens that the scripts in src/ start, written
// here from those calls and not LeanTween's code. Engine's frame loop advances them by
// Time.deltaTime; each ends exactly on its target and then calls its completion.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack, easeInBack }

public class LTDescr
{
	internal GameObject target;
	internal float time, delay, passed;
	internal Func<Action<float>> begin;
	internal Action<float> onUpdate;
	Action<float> apply;
	Action onComplete;
	LeanTweenType ease;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

	/// <summary>
	/// True once the tween has ended; its start value is read when its delay has run.
	/// </summary>
	internal bool Step(float dt) {
		if(target.destroyed) {
			return true;
		}
		if(delay > 0) {
			delay -= dt;
			if(delay > 0) {
				return false;
			}
			dt = -delay;
		}
		apply ??= begin();
		passed += dt;
		float r = Math.Min(1, passed / time);
		const float s = 1.70158f;
		apply(r >= 1 ? 1 : ease == LeanTweenType.easeOutBack ? 1 + (s + 1) * (r - 1) * (r - 1) * (r - 1) + s * (r - 1) * (r - 1)
			: ease == LeanTweenType.easeInBack ? (s + 1) * r * r * r - s * r * r : r);
		if(r < 1) {
			return false;
		}
		onComplete?.Invoke();
		return true;
	}
}

public static class LeanTween
{
	internal static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr add(GameObject target, float time, Func<Action<float>> begin) {
		var d = new LTDescr { target = target, time = time, begin = begin };
		tweens.Add(d);
		return d;
	}

	/// <summary>
	/// Moves anchoredPosition.
	/// </summary>
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) => add(rectTrans.gameObject, time, () => {
		var from = rectTrans.anchoredPosition;
		return r => rectTrans.anchoredPosition = from + (to - from) * r;
	});

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => add(gameObject, time, () => {
		var from = gameObject.transform.localPosition.y;
		return r => gameObject.transform.localPosition.y = from + (to - from) * r;
	});

	public static LTDescr value(GameObject gameObject, float from, float to, float time) {
		LTDescr d = null;
		d = add(gameObject, time, () => r => d.onUpdate?.Invoke(from + (to - from) * r));
		return d;
	}

	internal static void update(float dt) {
		foreach(var t in tweens.ToList()) {
			if(t.Step(dt)) {
				tweens.Remove(t);
			}
		}
	}
}
