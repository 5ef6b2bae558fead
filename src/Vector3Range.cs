/*
 * Holds per-axis bounds, and GetRandomValue draws each coordinate independently with float
 * Random.Range, which can return either end.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3Range
{
	public Vector3 min;
	public Vector3 max;

	public Vector3Range()
	{
	}

	public Vector3Range(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
	{
		min = new Vector3(minX, minY, minZ);
		max = new Vector3(maxX, maxY, maxZ);
	}

	public void GetRandomValue(out Vector3 value)
	{
		value = new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
	}
}
