/*
 * Camera offset and rotation, defaulting to 2 up, 10 back and a 10-degree pitch.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraTargetSettings
{
	public Vector3 offset = new Vector3(0.0f, 2.0f, -10.0f);
	public Vector3 rotation = new Vector3(10.0f, 0.0f, 0.0f);
}
