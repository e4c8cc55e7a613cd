/// <summary>
/// Runs when a carrying actor lifts the object.
/// </summary>
public interface ILiftBehaviour
{
    void HandleLift();
}
