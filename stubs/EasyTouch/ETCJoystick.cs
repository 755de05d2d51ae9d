// Replacement for Easy Touch Controls' ETCJoystick: a stand-in the host moves with Move/Release.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public string axisX = "Horizontal";
    public string axisY = "Vertical";
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent onMoveEnd = new UnityEvent();

    bool moving;

    /// <summary>Host: hold the stick at (x, y), each in -1..1. Ignored while the joystick is hidden.</summary>
    public void Move(float x, float y)
    {
        if (!isActiveAndEnabled) return;
        ETCInput.axes[axisX] = x;
        ETCInput.axes[axisY] = y;
        if (!moving)
        {
            moving = true;
            onMoveStart.Invoke();
        }
    }

    /// <summary>Host: let go of the stick.</summary>
    public void Release()
    {
        ETCInput.axes[axisX] = 0f;
        ETCInput.axes[axisY] = 0f;
        if (moving)
        {
            moving = false;
            onMoveEnd.Invoke();
        }
    }
}
