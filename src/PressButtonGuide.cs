using UnityEngine;

/*
 * Shows an action button with a ripple animation. This can be shown in order to let the user know
 * he can interact with it.
 */ 
public class PressButtonGuide : AbstractVisualGuide
{
    /// <summary>
    /// Loop: boot-up, shrink to 70 % after 0.2 s, fade out, restore the scale, restart.
    /// </summary>
    protected override void HandleBootUpComplete()
    {
        if (isRunning)
        {
            iTween.ScaleBy(gameObject, iTween.Hash("name", "Scale", "x", 0.7f,
                "y", 0.7f, "time", 1f, "delay", 0.2f, "easetype", "easeOutBack",
                "oncomplete", "HandleScaleComplete"));
        }
    }

    void HandleScaleComplete()
    {
        if (isRunning)
        {
            iTween.FadeTo(gameObject, iTween.Hash("name", "Fade", "alpha", 0f, "time", 0.2f, "delay", 0.2f,
                "oncomplete", "HandleFadeComplete"));
        }
    }



    void HandleFadeComplete()
    {
        // ScaleBy multiplies the current scale, so without this reset every loop would shrink
        // further and the next ScaleFrom would start from the wrong size.
        transform.localScale = new Vector3(initScale.x, initScale.y, initScale.z);
        // RestartHinting checks isRunning itself, so calling it after a stop does nothing.
        RestartHinting();
    }

}
