/// <summary>
/// Switched on and off by a switch or a power router.
/// </summary>
public interface ISwitchListener
{
    void Activate();
    void Deactivate();
}
