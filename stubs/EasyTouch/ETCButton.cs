// Replacement for Easy Touch Controls' ETCButton: a stand-in the host presses with Press.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    /// <summary>The name ETCInput.GetButtonDown asks for; the GameObject's name when empty.</summary>
    public string axisName = "";
    public UnityEvent onDown = new UnityEvent();

    /// <summary>Host: press the button (onDown now, GetButtonDown during the next frame). Ignored while hidden.</summary>
    public void Press()
    {
        if (!isActiveAndEnabled) return;
        ETCInput.downThisFrame.Add(string.IsNullOrEmpty(axisName) ? gameObject.name : axisName);
        onDown.Invoke();
    }
}
