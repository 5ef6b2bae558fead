using UnityEngine;

/// <summary>
/// Where the camera looks (pos), where it stands from there (offset) and how it turns (rotation).
/// </summary>
public class CameraTarget
{
	public Vector3 pos = Vector3.zero;
	public Vector3 offset = Vector3.zero;
	public Vector3 rotation = Vector3.zero;

	public void Copy(CameraTarget other)
	{
		pos = other.pos;
		offset = other.offset;
		rotation = other.rotation;
	}

	public void ApplySettings(CameraTargetSettings settings)
	{
		offset = settings.offset;
		rotation = settings.rotation;
	}

	public void EaseToSettings(CameraTargetSettings settings, GoEaseType easeType, float time, float duration)
	{
		offset = MathUtils.Ease(offset, settings.offset, easeType, time, duration);
		rotation = MathUtils.Ease(rotation, settings.rotation, easeType, time, duration);
	}
}
