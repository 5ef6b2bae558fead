using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the example's hub scene into a fresh data folder and opens the title screen, as the
/// example does.
/// </summary>
public abstract class HubTest : IDisposable
{
	protected const float Frame = 1.0f / 30.0f;
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "hub-test-" + Guid.NewGuid().ToString("N"));
	protected HubScene scene;
	protected GUIScreen_Title title;

	protected HubTest()
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		scene = HubScene.Load(dataPath);
		title = scene.title;
	}

	protected void Open(float seconds = 0.5f)
	{
		GUIScreenManager.PushScreen(title);
		Engine.Run(seconds, Frame);
	}

	protected static void Click(Component button)
	{
		UICamera.Click(button.gameObject);
		Engine.Step(Frame);
	}

	protected static void Back()
	{
		Input.SetKey(KeyCode.Escape, false);
		Engine.Step(Frame);
	}

	public void Dispose()
	{
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
