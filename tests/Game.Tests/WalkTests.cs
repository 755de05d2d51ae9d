/*
 * Checks player walking, the camera following, the fall reset, zoom, camera pivots and hit shake.
 * Each test boots a scene with Boot, drives it with Play step strings, and then asserts on
 * PlayerMovement.Instance and the main camera.
 */
using Cinemachine;
using EZCameraShake;
using UnityEngine;
using Xunit;

public class WalkTests : GameTest
{
    /// <summary>
    /// Camera.main is read again on each access, so after a scene load the tests check whichever
    /// camera is main at that moment.
    /// </summary>
    static Camera Cam => Camera.main;

    [Fact]
    public void JoystickMovesThePlayerAndTheCameraFollows()
    {
        Boot("Town");
        Play("wait 0.5");
        Vector3 camStart = Cam.transform.position;
        Play("move 1 0", "wait 1", "release");
        var player = PlayerMovement.Instance;
        Assert.True(player.transform.position.x > 1f, "player walked right: " + player.transform.position);
        // A dot product above 0.999 with world right means the model's forward is within about 2.6
        // degrees of +x.
        Assert.True(Vector3.Dot(player.model.forward, Vector3.right) > 0.999f, "player turned fully right: " + player.model.forward);
        // The camera must move more than one unit right of where it started before the walk.
        Assert.True(Cam.transform.position.x > camStart.x + 1f, "camera followed");
    }

    [Fact]
    public void FallingBelowMinusTenPutsThePlayerBack()
    {
        Boot("Town");
        Play("wait 0.5", "move 1 0", "wait 4.5", "release");   // off the ground's edge at x = 20
        // This is read during the fall, before the reset, so it shows the player has dropped off
        // the edge and is not standing still.
        Assert.True(PlayerMovement.Instance.transform.position.y < -1f, "falling: " + PlayerMovement.Instance.transform.position);
        Play("wait 2");
        Assert.Equal(Vector3.zero, PlayerMovement.Instance.transform.position);   // the town's start point
    }

    [Fact]
    public void CameraTakesTheLevelsOffsetsAndTheTalkSide()
    {
        Boot("Stage1");
        Play("wait 1");
        Vector3 p = PlayerMovement.Instance.transform.position;
        // An offset of 9 up and 9 back matches the 45 degree pitch checked next.
        Assert.True(Vector3.Distance(p + new Vector3(0, 9, -9), Cam.transform.position) < 0.01f);   // BattleLevelPos
        Assert.Equal(45f, Cam.transform.eulerAngles.x, 1);
        Play("load Town", "wait 1");
        Assert.True(Vector3.Distance(new Vector3(0, 6, -8), Cam.transform.position) < 0.01f);      // nonBattleLevelPos
        Assert.Equal(30f, Cam.transform.eulerAngles.x, 1);

        // Talking to Ella turns to her left side camera; the end of the talk goes back to Normal
        // and turns the brain off after the blend.
        var pivot = Cam.GetComponent<CamPivotChanger>();
        Play("move 0 1", "wait 1.5", "release", "wait 0.5", "press Interact", "wait 1");
        Assert.Equal(CamSide.Left, pivot.currentState);
        Assert.True(pivot.leftCam.gameObject.activeSelf && Cam.GetComponent<CinemachineBrain>().enabled);
        // Each of the four rounds waits for a line to finish typing and then taps to move on.
        for (int i = 0; i < 4; i++) Play("wait 1.5", "tap");   // three typed lines, then the choices
        Play("wait 0.5", "click Choice3", "wait 0.5", "click Choice3", "wait 0.5", "click Choice2", "wait 2");
        Assert.Equal(CamSide.Normal, pivot.currentState);
        // Both must be off, so the left camera is deactivated and the brain disabled once the
        // blend has ended.
        Assert.False(pivot.leftCam.gameObject.activeSelf || Cam.GetComponent<CinemachineBrain>().enabled);
    }

    [Fact]
    public void PinchAndSliderZoomWithPitch()
    {
        Boot("Town");
        Play("wait 1", "pinch -20");
        Assert.Equal(50f, Cam.fieldOfView, 2);                 // 20 px closer, 0.5 a pixel
        Play("pinch 20", "down ZoomSlider", "slider ZoomSlider 6", "up ZoomSlider", "wait 0.2");
        Assert.Equal(6f, Cam.fieldOfView, 2);
        Assert.Equal(36f, Cam.transform.eulerAngles.x, 1);     // zoomed in: tilted down to minRot
    }

    [Fact]
    public void ZoomLimitsAndTheSliderTakingTheCamerasZoom()
    {
        Boot("Town");
        Play("wait 1", "pinch 200");
        // Pinching 200 px in asks for 100 degrees less, which is past the lower limit, so the
        // field of view stops at 0.1.
        Assert.Equal(0.1f, Cam.fieldOfView, 3);
        Play("pinch -200", "pinch -200");
        Assert.Equal(179.9f, Cam.fieldOfView, 3);
        // Pressing the slider first takes the camera's zoom so it does not jump.
        Play("pinch 200", "pinch 99.8", "down ZoomSlider");
        // From 179.9, the pinch of 200 takes 100 off to give 79.9, and the pinch of 99.8 takes
        // 49.9 more, which leaves 30.
        Assert.Equal(30f, Cam.fieldOfView, 2);
        // The slider shows 30 as well, so pressing it picked up the camera's zoom.
        Assert.Equal(30f, Object.FindObjectOfType<SliderZoomer>().slider.value, 2);
    }

    [Fact]
    public void HitsShakeTheCameraAndTheShakeFades()
    {
        Boot("Stage1");
        Play("move 0 1", "wait 2.2", "release", "wait 1", "press Attack");
        Transform shaken = CameraShaker.Instance.transform;
        float most = 0f;
        for (int i = 0; i < 60; i++)
        {
            Play("wait 0.02");
            // Sixty waits of 0.02 s cover 1.2 s, and the largest local offset seen in that time is
            // kept.
            most = Mathf.Max(most, shaken.localPosition.magnitude);
        }
        Assert.True(most > 0.05f, "shook by " + most);
        Play("wait 2");
        // After two more seconds the offset must be under 1e-4, so the shaker has returned to its
        // rest position.
        Assert.True(shaken.localPosition.magnitude < 1e-4f, "back at rest: " + shaken.localPosition);
    }
}
