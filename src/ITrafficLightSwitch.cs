/// <summary>
/// A listener of a traffic light switch that shows the waiting state.
/// </summary>
public interface ITrafficLightSwitch
{
    void StartWaiting();
}
