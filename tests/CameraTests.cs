/*
 * Drives the hub camera through the shared hub fixture at one 30-per-second frame per step,
 * checking its easing to the mission start, its idle sway, zoom and turn from input, mirroring,
 * and the idle commentator.
 */
using UnityEngine;
using Xunit;

public class CameraTests : HubTest
{
	Vector3 CameraPosition { get { return MainCamera.Instance.transform.localPosition; } }

	[Fact]
	public void TheCameraEasesToTheMissionStartThenSwaysUntilTouched()
	{
		SaveGameManager.Current.unlockedItems.Add("canyon");
		Open(0.25f);
		// Unlocking canyon makes the third mission the target, so the settled position is its
		// start plus the title's camera offset. After 0.25 s the camera is still moving, and 0.5 s
		// more brings it there.
		Vector3 settled = scene.missions[2].StartPos + title.cameraTargetSettings.offset;
		Assert.NotEqual(settled, CameraPosition);
		Engine.Run(0.5f, Frame);
		Assert.Equal(settled, CameraPosition);

		Engine.Run(4.0f, Frame);
		Vector3 swaying = CameraPosition;
		Engine.Run(1.0f, Frame);
		Assert.NotEqual(swaying, CameraPosition);

		UICamera.Notify(UICamera.fallThrough, "OnPress", true);
		Engine.Step(Frame);
		Vector3 frozen = CameraPosition;
		Engine.Run(5.0f, Frame);
		Assert.Equal(frozen, CameraPosition);
	}

	[Fact]
	public void DragTurnsAndZoomMovesTheCameraAndAFlippedCameraMirrorsThem()
	{
		// An empty idle range stops the sway, so after the scroll the position differs from the
		// start only by the zoom: a scroll of 6 gives (0, -3, 6).
		title.cameraIdleOffset = new Vector3Range();
		Open(1.0f);
		Vector3 start = CameraPosition;
		UICamera.Notify(UICamera.fallThrough, "OnScroll", 6.0f);
		Engine.Step(Frame);
		Assert.Equal(start + new Vector3(0, -3, 6), CameraPosition);

		UICamera.Notify(UICamera.fallThrough, "OnDrag", new Vector2(50, 0));
		Engine.Step(Frame);
		float yaw = MainCamera.Instance.transform.localEulerAngles.y;
		float x = CameraPosition.x;
		Assert.True(yaw > 0 && x != 0);

		Mission.Instance.MirrorMode = true;
		Engine.Step(Frame);
		Assert.Equal(-yaw, MainCamera.Instance.transform.localEulerAngles.y, 3);
		Assert.Equal(-x, CameraPosition.x, 3);
	}

	[Fact]
	public void AfterThirtySecondsWithoutInteractionOnTheHubACommentIsSpoken()
	{
		Open();
		Engine.Run(29.0f, Frame);
		Assert.False(CommentManager.Instance.IsShowingCommentator);
		Engine.Run(1.5f, Frame);
		Assert.True(CommentManager.Instance.IsShowingCommentator);
		Assert.StartsWith("COMMENT_IDLE", CommentManager.Instance.label.text);

		Click(title.accountsButton);
		Engine.Run(40.0f, Frame);
		Assert.False(CommentManager.Instance.IsShowingCommentator);
	}
}
