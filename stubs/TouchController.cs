// Stand-in for the touch controller plug-in, which no registry serves: named on-screen sticks and
// zones that show, hide, enable and disable, with the state that a player's fingers would give set
// by the host: a stick's horizontal position, a zone pressed in the next frame, a zone's position
// on the screen. Hiding the whole controller hides every control at once.
using System.Linq;
using UnityEngine;

public class TouchControl
{
    public TouchControl(string name)
    {
        this.name = name;
    }

    public string name { get; private set; }
    public bool visible { get; private set; } = true;
    public bool enabled { get; private set; } = true;

    public void Show(bool instant) { visible = true; }
    public void Hide(bool instant) { visible = false; }
    public void Enable(bool instant) { enabled = true; }
    public void Disable(bool instant) { enabled = false; }
}

public class TouchStick : TouchControl
{
    public TouchStick(string name) : base(name) { }

    /// <summary>-1 (left) to 1 (right); the host sets it.</summary>
    public float horizontal;
}

public class TouchZone : TouchControl
{
    private int pressedFrame = -1;

    public TouchZone(string name) : base(name) { }

    /// <summary>Where the zone stands on the screen, in pixels; the host sets it.</summary>
    public Vector2 screenPosition;

    /// <summary>The host's part: a finger presses the zone in the next frame.</summary>
    public void Press()
    {
        pressedFrame = Time.frameCount + 1;
    }

    /// <summary>Only a shown and enabled zone can be pressed.</summary>
    public bool JustPressed
    {
        get { return visible && enabled && pressedFrame == Time.frameCount; }
    }
}

public class TouchController : MonoBehaviour
{
    public TouchStick[] sticks;
    public TouchZone[] zones;

    /// <summary>Whether the controls are shown; the real controller fades them over the given time.</summary>
    public bool visible { get; private set; } = true;

    public TouchStick GetStick(string name)
    {
        return sticks.FirstOrDefault(s => s.name == name);
    }

    public TouchZone GetZone(string name)
    {
        return zones.FirstOrDefault(z => z.name == name);
    }

    public void ShowController(float fadeTime)
    {
        visible = true;
    }

    public void HideController(float fadeTime)
    {
        visible = false;
    }
}
