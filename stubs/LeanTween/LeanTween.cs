// Small working replacement for the LeanTween tweening library, written from the calls that src/
// makes. Tweens advance in the Update of a hidden runner object, so they move with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
	linear,
	easeOutBack,
	easeOutSine,
	easeOutQuint,
	easeOutBounce,
	easeInBack,
}

public class LTDescr
{
	public int id;
	internal GameObject Target;
	internal float Time;
	internal float Passed;
	internal Func<Action<float>> Begin;
	internal Action<float> Apply;
	internal Action OnComplete;
	internal LeanTweenType Ease = LeanTweenType.linear;
	internal int Legs = 1;
	internal bool Backwards;

	public LTDescr setEase(LeanTweenType ease)
	{
		Ease = ease;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		OnComplete = onComplete;
		return this;
	}

	public LTDescr setLoopPingPong(int count)
	{
		Legs = count * 2;
		return this;
	}
}

public class LeanTween : MonoBehaviour
{
	private static LeanTween runner;
	private static int runnerWorld;
	private static int lastId;
	private readonly List<LTDescr> tweens = new List<LTDescr>();

	private void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween))
			{
				continue;
			}
			tween.Apply ??= tween.Begin();
			tween.Passed += UnityEngine.Time.deltaTime;
			float t = tween.Time <= 0f ? 1f : Math.Min(tween.Passed / tween.Time, 1f);
			tween.Apply(Ease(tween.Ease, tween.Backwards ? 1f - t : t));
			if (t < 1f)
			{
				continue;
			}
			if (--tween.Legs > 0)
			{
				tween.Backwards = !tween.Backwards;
				tween.Passed = 0f;
				continue;
			}
			tweens.Remove(tween);
			tween.OnComplete?.Invoke();
		}
	}

	private static float Ease(LeanTweenType ease, float t)
	{
		const float back = 1.70158f;
		switch (ease)
		{
			case LeanTweenType.easeOutBack:
				return 1f + (back + 1f) * MathF.Pow(t - 1f, 3f) + back * MathF.Pow(t - 1f, 2f);
			case LeanTweenType.easeInBack:
				return (back + 1f) * t * t * t - back * t * t;
			case LeanTweenType.easeOutSine:
				return MathF.Sin(t * MathF.PI / 2f);
			case LeanTweenType.easeOutQuint:
				return 1f - MathF.Pow(1f - t, 5f);
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f)
				{
					return 7.5625f * t * t;
				}
				if (t < 2f / 2.75f)
				{
					return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
				}
				if (t < 2.5f / 2.75f)
				{
					return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
				}
				return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
			default:
				return t;
		}
	}

	private static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
	{
		if (runner == null || runnerWorld != Engine.World)
		{
			runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
			runnerWorld = Engine.World;
		}
		LTDescr tween = new LTDescr { id = ++lastId, Target = target, Time = time, Begin = begin };
		runner.tweens.Add(tween);
		return tween;
	}

	/// <summary>
	/// Tweens a float from the value it has when the tween starts.
	/// </summary>
	private static LTDescr Tween(GameObject target, float time, Func<float> from, float to, Action<float> set)
	{
		return Add(target, time, () =>
		{
			float start = from();
			return t => set(start + (to - start) * t);
		});
	}

	public static LTDescr value(GameObject target, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Tween(target, time, () => from, to, callOnUpdate);
	}

	public static LTDescr value(GameObject target, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
	{
		return Add(target, time, () => t => callOnUpdate(from + (to - from) * t));
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(null, delayTime, () => t => { }).setOnComplete(callback);
	}

	public static LTDescr moveLocal(GameObject target, Vector3 to, float time)
	{
		return Add(target, time, () =>
		{
			Vector3 from = target.transform.localPosition;
			return t => target.transform.localPosition = from + (to - from) * t;
		});
	}

	public static LTDescr moveLocalX(GameObject target, float to, float time)
	{
		return Tween(target, time, () => target.transform.localPosition.x, to, x => target.transform.localPosition.x = x);
	}

	public static LTDescr moveLocalY(GameObject target, float to, float time)
	{
		return Tween(target, time, () => target.transform.localPosition.y, to, y => target.transform.localPosition.y = y);
	}

	public static LTDescr rotateZ(GameObject target, float to, float time)
	{
		return Tween(target, time, () => target.transform.localEulerAngles.z, to, z => target.transform.localEulerAngles.z = z);
	}

	public static LTDescr scale(GameObject target, Vector3 to, float time)
	{
		return Add(target, time, () =>
		{
			Vector3 from = target.transform.localScale;
			return t => target.transform.localScale = from + (to - from) * t;
		});
	}

	public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
	{
		Text text = rectTransform.GetComponent<Text>();
		return Tween(rectTransform.gameObject, time, () => text.color.a, to, alpha => text.color.a = alpha);
	}

	public static void cancel(GameObject target)
	{
		runner?.tweens.RemoveAll(tween => tween.Target == target);
	}

	public static void cancel(int id)
	{
		runner?.tweens.RemoveAll(tween => tween.id == id);
	}
}
