/*
 * Instantiates a prefab component under a parent and moves it to the parent's local origin.
 */
using UnityEngine;

public static class TransformUtils
{
	public static T Instantiate<T>(T prefab, Transform parent) where T : Component
	{
		T instance = Object.Instantiate(prefab, parent);
		instance.transform.localPosition = Vector3.zero;
		return instance;
	}
}
