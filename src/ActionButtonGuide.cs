/*
 * Press-button hint placed above the on-screen action button. It stops when the button is used
 * (Activate) or when Trigger.ExitLevelEvent reports a level exit. Start takes the button position
 * from sceneManager.input.ActionButtonPos.
 */
using UnityEngine;

public class ActionButtonGuide : PressButtonGuide, IInteraction
{
    public SceneManager sceneManager;

    protected override void Awake()
    {
        base.Awake();
        if (sceneManager == null)
        {
            Debug.LogError("No SceneManager found in PressButtonHelper on " + name);
        }
    }

    // Use this for initialization
    void Start()
    {
        Vector2 buttonSize = renderer.bounds.size;
        Vector3 localPos = sceneManager.input.ActionButtonPos;

        // Places the hint 0.6 button heights above the button: a 1-unit tall button puts it 0.6
        // units higher. The z value from Awake is kept.
        initPos = new Vector3(localPos.x, localPos.y + buttonSize.y * 0.6f, initPos.z);
        transform.position = new Vector3(initPos.x, initPos.y, initPos.z);
    }

    public void Activate(Actor actor)
    {
        StopHinting();
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled guide ignores level exits.
        Trigger.ExitLevelEvent += HandleExitLevelEvent;
    }

    void OnDisable()
    {
        Trigger.ExitLevelEvent -= HandleExitLevelEvent;
    }

    void HandleExitLevelEvent(string levelToLoad, float delay)
    {
        StopHinting();
    }
}
