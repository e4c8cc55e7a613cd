/*
 * Press-button hint pinned near the top-left corner of the main camera's view. It stops when
 * ActorMenuController.ActorChangeEvent reports a switch to Achim.
 */
using UnityEngine;

public class ActorButtonGuide : PressButtonGuide
{
    protected override void Awake()
    {
        base.Awake();
        Camera cam = Camera.main;
        Vector3 camPos = cam.transform.position;
        Vector3 buttonSize = renderer.bounds.size;

        // x is the left view edge (camera x minus orthographicSize × aspect) plus two button
        // widths; y is the top edge minus one button height. With size 5, aspect 1.5, a 1×1 button
        // and the camera at 0,0, the position is (−5.5, 4).
        initPos = new Vector3(camPos.x - cam.orthographicSize * cam.aspect + buttonSize.x * 2, camPos.y + cam.orthographicSize - buttonSize.y, transform.position.z);
        transform.position = new Vector3(initPos.x, initPos.y, initPos.z);
    }


    void OnEnable()
    {
        ActorMenuController.ActorChangeEvent += HandleActorChanged;
    }

    void OnDisable()
    {
        ActorMenuController.ActorChangeEvent -= HandleActorChanged;
    }

    void HandleActorChanged(Actor.Name actor)
    {
        // Changes to any other actor are ignored.
        if (isRunning && actor == Actor.Name.Achim)
        {
            StopHinting();
        }
    }

}
