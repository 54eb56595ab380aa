// Small working replacement for the LeanTween tweening plug-in (own code, only the calls the game's
// scripts make): tweens advance each frame of the player loop with their delay and ease, and call
// their onComplete at the end. A tween whose GameObject was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declares only five ease types, where LeanTween's LeanTweenType offers many more, so any other
/// ease fails to compile here. Tweens are kept in an unbounded list and moved on by one runner
/// object, created on first use and kept across scene loads.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeInSine,
	easeOutSine,
	easeInOutQuad,
	easeOutBounce,
}

public class LTDescr
{
	internal GameObject target;
	internal bool hasTarget;
	internal float delay;
	internal float duration;
	internal float passed;
	internal bool started;
	internal bool removed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action begin;
	internal Action<float> apply;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType pEase)
	{
		ease = pEase;
		return this;
	}

	public LTDescr setDelay(float pDelay)
	{
		delay = pDelay;
		return this;
	}

	public LTDescr setOnComplete(Action pOnComplete)
	{
		onComplete = pOnComplete;
		return this;
	}

	/// <summary>Moves the tween on by pDelta seconds; true once it has ended.</summary>
	internal bool Advance(float pDelta)
	{
		if (hasTarget && target == null)
		{
			return true;
		}
		if (delay > 0f)
		{
			delay -= pDelta;
			if (delay > 0f)
			{
				return false;
			}
			pDelta = -delay;
		}
		if (!started)
		{
			started = true;
			if (begin != null)
			{
				begin();
			}
		}
		passed += pDelta;
		float t = duration <= 0f ? 1f : Mathf.Clamp(passed / duration, 0f, 1f);
		if (apply != null)
		{
			apply(Ease(ease, t));
		}
		return t >= 1f;
	}

	static float Ease(LeanTweenType pEase, float t)
	{
		switch (pEase)
		{
			case LeanTweenType.easeInSine:
				return 1f - (float)Math.Cos(t * Math.PI / 2);
			case LeanTweenType.easeOutSine:
				return (float)Math.Sin(t * Math.PI / 2);
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case LeanTweenType.easeOutBounce:
				// Falls to 1 and bounces back three times, each bounce a quarter of the one before.
				const float n = 7.5625f, d = 2.75f;
				if (t < 1f / d)
				{
					return n * t * t;
				}
				if (t < 2f / d)
				{
					t -= 1.5f / d;
					return n * t * t + 0.75f;
				}
				if (t < 2.5f / d)
				{
					t -= 2.25f / d;
					return n * t * t + 0.9375f;
				}
				t -= 2.625f / d;
				return n * t * t + 0.984375f;
			default:
				return t;
		}
	}
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;

	static LTDescr Add(GameObject pTarget, float pDuration, Action pBegin, Action<float> pApply)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		LTDescr tween = new LTDescr { target = pTarget, hasTarget = pTarget != null, duration = pDuration, begin = pBegin, apply = pApply };
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.removed || !tween.Advance(Time.deltaTime))
			{
				continue;
			}
			tween.removed = true;
			tweens.Remove(tween);
			if (tween.onComplete != null && !(tween.hasTarget && tween.target == null))
			{
				tween.onComplete();
			}
		}
	}

	public static LTDescr move(GameObject pTarget, Vector3 pTo, float pTime)
	{
		Vector3 from = new Vector3();
		return Add(pTarget, pTime, () => from = pTarget.transform.position, p => pTarget.transform.position = from + (pTo - from) * p);
	}

	public static LTDescr scale(RectTransform pTarget, Vector3 pTo, float pTime)
	{
		Vector3 from = new Vector3();
		return Add(pTarget.gameObject, pTime, () => from = pTarget.localScale, p => pTarget.localScale = from + (pTo - from) * p);
	}

	/// <summary>Turns the object by pAngle degrees about z.</summary>
	public static LTDescr rotate(RectTransform pTarget, float pAngle, float pTime)
	{
		Vector3 from = new Vector3();
		return Add(pTarget.gameObject, pTime, () => from = pTarget.localEulerAngles, p => pTarget.localEulerAngles = new Vector3(from.x, from.y, from.z + pAngle * p));
	}

	public static LTDescr value(GameObject pTarget, Action<float> pCallback, float pFrom, float pTo, float pTime)
	{
		return Add(pTarget, pTime, null, p => pCallback(pFrom + (pTo - pFrom) * p));
	}

	public static LTDescr value(GameObject pTarget, Action<Vector3> pCallback, Vector3 pFrom, Vector3 pTo, float pTime)
	{
		return Add(pTarget, pTime, null, p => pCallback(pFrom + (pTo - pFrom) * p));
	}

	public static LTDescr delayedCall(float pDelay, Action pCallback)
	{
		return delayedCall(null, pDelay, pCallback);
	}

	public static LTDescr delayedCall(GameObject pTarget, float pDelay, Action pCallback)
	{
		return Add(pTarget, pDelay, null, null).setOnComplete(pCallback);
	}

	/// <summary>Drops every tween of that GameObject.</summary>
	public static void cancel(GameObject pTarget)
	{
		// Only tweens with a target are matched, so a delayedCall made without a GameObject is
		// never cancelled here.
		foreach (LTDescr tween in tweens.FindAll(t => t.hasTarget && t.target == pTarget))
		{
			tween.removed = true;
			tweens.Remove(tween);
		}
	}

	/// <summary>Drops every tween.</summary>
	public static void reset()
	{
		foreach (LTDescr tween in tweens)
		{
			tween.removed = true;
		}
		tweens.Clear();
	}
}
