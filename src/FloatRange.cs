/*
 * A serialisable min and max pair that draws random values between them and places a value on a 0
 * to 1 scale.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatRange
{
	public float min;
	public float max;

	public FloatRange()
	{
	}

	public FloatRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public float GetRandomValue()
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Example: min 0, max 6, value 3 gives 0.5; an empty or inverted range gives 0.
	/// </summary>
	public float GetNormalisedValue(float value)
	{
		return max > min ? Mathf.Clamp01((value - min) / (max - min)) : 0.0f;
	}
}
