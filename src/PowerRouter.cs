using UnityEngine;

/// <summary>
/// Passes power on to its listeners: they are activated when the power test passes and
/// deactivated when the power is cut.
/// </summary>
public class PowerRouter : MonoBehaviour
{
    protected delegate bool PowerTestDelegate();
    protected delegate void PowerDelegate();

    /// <summary>
    /// Tests that subclasses add in Awake, before base.Awake.
    /// </summary>
    protected PowerTestDelegate powerTestDelegate;

    protected PowerDelegate powerOnDelegate;
    protected PowerDelegate powerOffDelegate;

    [Tooltip("Whether this router itself has power.")]
    public bool hasPower = true;

    [Tooltip("All of these must implement the ISwitchListener interface.")]
    public MonoBehaviour[] listeners;

    /// <summary>
    /// Built once here, so later changes to listeners have no effect.
    /// </summary>
    protected virtual void Awake()
    {
        foreach (MonoBehaviour listener in listeners)
        {
            ISwitchListener switchListener = listener as ISwitchListener;
            if (switchListener != null)
            {
                powerOnDelegate += switchListener.Activate;
                powerOffDelegate += switchListener.Deactivate;
            }
        }
    }

    protected void CallPowerOnDelegate()
    {
        if ((powerTestDelegate == null || powerTestDelegate()) && powerOnDelegate != null)
        {
            powerOnDelegate();
        }
    }

    protected void CallPowerOffDelegate()
    {
        if (powerOffDelegate != null)
        {
            powerOffDelegate();
        }
    }
}
