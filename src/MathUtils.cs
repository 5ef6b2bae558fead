/*
 * Moves a vector between two points along an ease curve.
 */
using UnityEngine;

public static class MathUtils
{
	public static Vector3 Ease(Vector3 from, Vector3 to, GoEaseType easeType, float time, float duration)
	{
		float t = GoTweenUtils.easeFunctionForType(easeType)(time, 0.0f, 1.0f, duration);
		// t runs from 0 at time 0 to 1 at duration.
		return from + (to - from) * t;
	}
}
