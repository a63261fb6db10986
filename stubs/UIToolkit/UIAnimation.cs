// Stand-in for UIToolkit's animations: UIAnimationProperty, Easing and the running tweens, advanced in scaled time by the default UIToolkit.
using System;
using UnityEngine;

public enum UIAnimationProperty { Position, Alpha }

public static class Easing
{
	public static class Linear
	{
		public static float easeIn(float t) { return t; }
		public static float easeOut(float t) { return t; }
		public static float easeInOut(float t) { return t; }
	}

	public static class Exponential
	{
		public static float easeOut(float t) { return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t); }
	}

	public static class Back
	{
		public static float easeIn(float t) { float s = 1.70158f; return t * t * ((s + 1) * t - s); }
	}
}

class UIAnimation
{
	object target;
	string property;
	float duration, elapsed;
	Vector3 from, to;
	Func<float, float> ease;
	Action<Vector3> apply;

	// A new tween replaces a running one on the same object and property. It shows its start
	// value at once and ends exactly on its target.
	public static void start(object target, string property, float duration, Vector3 from, Vector3 to, Func<float, float> ease, Action<Vector3> apply)
	{
		var animations = UIToolkit.defaultToolkit.animations;
		animations.RemoveAll(a => a.target == target && a.property == property);
		var animation = new UIAnimation { target = target, property = property, duration = duration, from = from, to = to, ease = ease, apply = apply };
		apply(from);
		if (!animation.step(0))
			animations.Add(animation);
	}

	public bool step(float deltaTime)
	{
		elapsed += deltaTime;
		if (elapsed >= duration) {
			apply(to);
			return true;
		}
		apply(from + (to - from) * ease(elapsed / duration));
		return false;
	}
}
