/*
 * Looping swipe hint. After the base fade-and-scale-in it rotates to −20° and moves to x = −10
 * over 1.5 s, fades out, snaps back to its start and restarts through RestartHinting. Unlike the
 * base class, actors entering its trigger stop the hint rather than start it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * Shows a animation on how to navigate the player controlelable actor.
 */ 
public class WalkingGuide : AbstractVisualGuide, IActorTriggerEnterListener 
{
 

    public override void OnActorsEnter(List<Actor> actors, int numActorsInTrigger)
    {
        StopHinting();
    }

    protected override void HandleBootUpComplete()
    {
        if (isRunning)
        {
                iTween.RotateTo(gameObject, iTween.Hash("name", "Rotate",  "z", -20f, "time", 1.5f,
                    "delay", 0.3f));

                // x is an absolute world position, not an offset from the start.
                iTween.MoveTo(gameObject, iTween.Hash("name", "Move", "x", -10f,
                    "time", 1.5f, "easetype", "easeInOutQuad", "delay", 0.3f, "oncomplete", "HandleSwipeComplete"));

        }
    }

    void HandleSwipeComplete()
    {
        if (isRunning)
        {
            iTween.FadeTo(gameObject, iTween.Hash("name", "Fade", "alpha", 0f, "time", 0.2f, "delay", 0.2f,
                "oncomplete", "HandleFadeOutComplete"));
        }
    }

    void HandleFadeOutComplete()
    {
        // Reset only while running. RestartHinting checks isRunning itself, so a stopped guide
        // neither resets nor loops.
        if (isRunning)
        {
            transform.position = new Vector2(initPos.x, initPos.y);
            transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y, 0, transform.rotation.w);
        }
        RestartHinting();
    }
}
