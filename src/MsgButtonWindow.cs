/*
 * Holds a yes/no dialog's three text fields and forwards each button click to a handler, if one is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgButtonWindow : BasicWindow
{
    public ButtonHandler onClickButtonYes;
    public ButtonHandler onClickButtonNo;

    public Text title;
    public Text body;
    public Text foot;

    public void SetTitle(string title)
    {
        this.title.text = title;
    }

    public void SetBody(string body)
    {
        this.body.text = body;
    }

    public void SetFoot(string foot)
    {
        this.foot.text = foot;
    }

    public void OnClickYes()
    {
        // An unassigned handler makes the button do nothing instead of throwing.
        if (onClickButtonYes != null)
        {
            onClickButtonYes.Invoke();
        }
    }

    public void OnClickNo()
    {
        if(onClickButtonNo != null)
        {
            onClickButtonNo.Invoke();
        }
    }
}
