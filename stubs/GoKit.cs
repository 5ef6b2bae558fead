// Working replacement for the parts of GoKit (the tween library) that the game calls: tweens of a
// float property or of a Transform's localPosition over the frames, with the easing curves. Not
// GoKit's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only Linear and Sine to Quint curves here; GoKit's enum also has Expo, Circ, Elastic, Back and
/// Bounce.
/// </summary>
public enum GoEaseType
{
	Linear,
	SineIn, SineOut, SineInOut,
	QuadIn, QuadOut, QuadInOut,
	CubicIn, CubicOut, CubicInOut,
	QuartIn, QuartOut, QuartInOut,
	QuintIn, QuintOut, QuintInOut
}

public static class GoTweenUtils
{
	public delegate float EaseFunc(float t, float b, float c, float d);

	/// <summary>The curve from b to b + c over duration d, at time t.</summary>
	public static EaseFunc easeFunctionForType(GoEaseType easeType)
	{
		if (easeType == GoEaseType.Linear) return (t, b, c, d) => b + c * Progress(t, d);
		if (easeType <= GoEaseType.SineInOut)
		{
			return (t, b, c, d) =>
			{
				float p = Progress(t, d);
				if (easeType == GoEaseType.SineIn) return b + c * (1.0f - Mathf.Cos(p * Mathf.PI * 0.5f));
				if (easeType == GoEaseType.SineOut) return b + c * Mathf.Sin(p * Mathf.PI * 0.5f);
				return b + c * 0.5f * (1.0f - Mathf.Cos(p * Mathf.PI));
			};
		}
		// Quad to Quint: powers 2 to 5, each with an in, out and in-out form.
		int index = (int)easeType - (int)GoEaseType.QuadIn;
		float power = 2 + index / 3;
		int form = index % 3;
		return (t, b, c, d) =>
		{
			float p = Progress(t, d);
			if (form == 0) return b + c * Mathf.Pow(p, power);
			if (form == 1) return b + c * (1.0f - Mathf.Pow(1.0f - p, power));
			return p < 0.5f ? b + c * 0.5f * Mathf.Pow(2.0f * p, power) : b + c * (1.0f - 0.5f * Mathf.Pow(2.0f - 2.0f * p, power));
		};
	}

	static float Progress(float t, float d) { return d <= 0.0f ? 1.0f : Mathf.Clamp01(t / d); }
}

public class GoTweenConfig
{
	internal string m_property;
	internal float m_floatTarget;
	internal Vector3? m_positionTarget;
	internal GoEaseType m_easeType = GoEaseType.Linear;

	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		m_property = propertyName;
		m_floatTarget = endValue;
		return this;
	}

	public GoTweenConfig localPosition(Vector3 endValue)
	{
		m_positionTarget = endValue;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		m_easeType = easeType;
		return this;
	}
}

public class GoTween
{
	internal object m_target;
	internal float m_duration;
	internal float m_elapsed;
	internal GoTweenConfig m_config;
	internal float m_floatStart;
	internal Vector3 m_positionStart;

	public bool isComplete { get; internal set; }

	public IEnumerator waitForCompletion()
	{
		while (!isComplete) yield return null;
	}

	internal void Update(float deltaTime)
	{
		m_elapsed += deltaTime;
		float t = GoTweenUtils.easeFunctionForType(m_config.m_easeType)(m_elapsed, 0.0f, 1.0f, m_duration);
		if (m_config.m_positionTarget.HasValue)
		{
			((Transform)m_target).localPosition = Vector3.Lerp(m_positionStart, m_config.m_positionTarget.Value, t);
		}
		if (m_config.m_property != null)
		{
			Go.SetFloat(m_target, m_config.m_property, m_floatStart + (m_config.m_floatTarget - m_floatStart) * t);
		}
		isComplete = m_elapsed >= m_duration;
	}
}

/// <summary>Runs the tweens each frame, as a behaviour of its own game object.</summary>
public class Go : MonoBehaviour
{
	static Go s_instance;
	List<GoTween> m_tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (!s_instance) s_instance = new GameObject("GoKit").AddComponent<Go>();
		GoTween tween = new GoTween { m_target = target, m_duration = duration, m_config = config };
		if (config.m_positionTarget.HasValue) tween.m_positionStart = ((Transform)target).localPosition;
		if (config.m_property != null) tween.m_floatStart = GetFloat(target, config.m_property);
		s_instance.m_tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		if (s_instance) s_instance.m_tweens.RemoveAll(t => t.m_target == target);
	}

	void Update()
	{
		foreach (GoTween tween in m_tweens.ToArray())
		{
			tween.Update(Time.deltaTime);
			if (tween.isComplete) m_tweens.Remove(tween);
		}
	}

	static float GetFloat(object target, string name)
	{
		PropertyInfo p = target.GetType().GetProperty(name);
		return p != null ? (float)p.GetValue(target) : (float)target.GetType().GetField(name).GetValue(target);
	}

	internal static void SetFloat(object target, string name, float value)
	{
		PropertyInfo p = target.GetType().GetProperty(name);
		if (p != null) p.SetValue(target, value);
		else target.GetType().GetField(name).SetValue(target, value);
	}
}
