// Stand-in for the LeanTween plug-in: the tweens that GameGUI starts, run by the engine's frames. A move
// carries an LTRect to a point and an alpha fades it over the time given; then the completion runs once.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public class LTRect
{
	public Rect rect;
	public float alpha = 1;

	public LTRect(float x, float y, float width, float height)
	{
		rect = new Rect(x, y, width, height);
	}
}

public class LTDescr
{
	internal LTRect target;
	internal bool fade;
	internal Vector2 from, to;
	internal float time, passed;
	internal LeanTweenType ease;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	/// <summary>Moves the tween on by the seconds given; true once it has reached its end.</summary>
	internal bool Advance(float seconds)
	{
		passed += seconds;
		float t = Math.Min(1, passed / time);
		if (ease == LeanTweenType.easeOutQuad)
			t = t * (2 - t);
		if (fade)
			target.alpha = from.x + (to.x - from.x) * t;
		else
		{
			target.rect.x = from.x + (to.x - from.x) * t;
			target.rect.y = from.y + (to.y - from.y) * t;
		}
		return passed >= time;
	}
}

/// <summary>Lives on a scene object of its own, made on first use, whose Update runs the tweens.</summary>
public class LeanTween : MonoBehaviour
{
	private readonly List<LTDescr> tweens = new List<LTDescr>();

	public static LTDescr move(LTRect ltRect, Vector2 to, float time)
	{
		return Add(new LTDescr { target = ltRect, from = new Vector2(ltRect.rect.x, ltRect.rect.y), to = to, time = time });
	}

	public static LTDescr alpha(LTRect ltRect, float to, float time)
	{
		return Add(new LTDescr { target = ltRect, fade = true, from = new Vector2(ltRect.alpha, 0), to = new Vector2(to, 0), time = time });
	}

	private static LTDescr Add(LTDescr tween)
	{
		GameObject tweener = GameObject.Find("~LeanTween");
		LeanTween leanTween = tweener != null ? (LeanTween)tweener.GetComponent("LeanTween") : new GameObject("~LeanTween").AddComponent<LeanTween>();
		leanTween.tweens.Add(tween);
		return tween;
	}

	public virtual void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.Advance(Time.deltaTime))
			{
				tweens.Remove(tween);
				if (tween.onComplete != null)
					tween.onComplete();
			}
		}
	}
}
