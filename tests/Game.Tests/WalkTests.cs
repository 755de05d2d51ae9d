using UnityEngine;
using Xunit;

public class WalkTests : GameTest
{
    [Fact]
    public void JoystickMovesThePlayerAndTheCameraFollows()
    {
        Boot("Town");
        Play("wait 0.5");
        Vector3 camStart = Camera.main.transform.position;
        Play("move 0 1", "wait 1", "release");
        Vector3 pos = PlayerMovement.Instance.transform.position;
        Assert.True(pos.z > 1f, "player walked forward: " + pos);
        Assert.True(Camera.main.transform.position.z > camStart.z + 1f, "camera followed");
    }
}
