using UnityEngine;

/// <summary>
/// The scene's input: the keyboard, or the touch controller's walk stick and its jump and action
/// zones, in the phone or the tablet variant that DeviceTypeConfig picks for the screen.
/// </summary>
public class KeyboardAndTouchInput : MonoBehaviour, IInput
{
    public TouchController touchController;

    /// <summary>
    /// While false, no input is given.
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// The action zone's position in the world.
    /// </summary>
    public Vector3 ActionButtonPos
    {
        get { return Camera.main.ScreenToWorldPoint(GetZone("Action").screenPosition); }
    }

    void Awake()
    {
        Enabled = true;
    }

    void Start()
    {
        DeviceTypeConfig.ConfigureTouchController(ref touchController);
    }

    /// <summary>
    /// From -1 (left) to 1 (right).
    /// </summary>
    public float GetMoveSpeed()
    {
        if (!Enabled)
        {
            return 0f;
        }

        float speed = Input.GetAxis("Horizontal");
        if (speed == 0f)
        {
            speed = touchController.GetStick(Variant("Walk")).horizontal;
        }
        return Mathf.Clamp(speed, -1f, 1f);
    }

    public bool GetJumpButtonDown()
    {
        return Enabled && (Input.GetButtonDown("Jump") || GetZone("Jump").JustPressed);
    }

    public bool GetActionButtonDown()
    {
        return Enabled && (Input.GetButtonDown("Fire1") || GetZone("Action").JustPressed);
    }

    public void ShowController(float speed)
    {
        touchController.ShowController(speed);
    }

    public void HideController(float speed)
    {
        touchController.HideController(speed);
    }

    public void ShowJumpButton()
    {
        GetZone("Jump").Show(true);
    }

    public void HideJumpButton()
    {
        GetZone("Jump").Hide(true);
    }

    public void ShowActionButton()
    {
        GetZone("Action").Show(true);
    }

    public void HideActionButton()
    {
        GetZone("Action").Hide(true);
    }

    private TouchZone GetZone(string name)
    {
        return touchController.GetZone(Variant(name));
    }

    /// <summary>
    /// Large screens use the "_Tablet" variant of a control.
    /// </summary>
    private string Variant(string name)
    {
        return DeviceTypeConfig.ScreenSize == DeviceTypeConfig.ScreenSizeEnum.Large ? name + "_Tablet" : name;
    }
}
