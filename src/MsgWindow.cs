/*
 * Shows a title, body and optional image, then closes on a left mouse press once a minimum display
 * time has passed. SetMessage sets all four at once and restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgWindow : BasicWindow
{
    public Text titleText;
    public Text bodyText;
    public Image windowImage;


    private float currentTime;
    private float closeTime;

    private void Update()
    {
        // Time keeps accumulating while the window is active, so the timer measures time since the
        // last SetMessage.
        currentTime += Time.deltaTime;
        if (currentTime > closeTime)
        {
            // GetMouseButton is true while the button is held, so a press still held after
            // closeTime also closes it; with the default time of 0 any press after the first frame
            // does.
            if(Input.GetMouseButton(0))
            {
                Close(false);
            }
        }
    }

    public void SetMessage(string msg, string body = "", bool image = false, float time = 0.0f)
    {
        SetTitle(msg);
        SetBody(body);
        SetImage(image);
        SetTimer(time);
    }

    private void SetTimer(float time)
    {
        currentTime = 0.0f;
        closeTime = time;
    }

    private void SetTitle(string title)
    {
        // An empty title leaves the previous title in place, while SetBody always overwrites the
        // body.
        if (title == string.Empty)
            return;

        titleText.text = title;
    }

    private void SetBody(string text)
    {
        bodyText.text = text;


    }

    public void SetImage(bool value)
    {
        windowImage.enabled = value;
    }

    

}
