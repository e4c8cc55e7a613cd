/// <summary>
/// The player's input as an actor reads it.
/// </summary>
public interface IInput
{
    float GetMoveSpeed();
    bool GetJumpButtonDown();
    bool GetActionButtonDown();
}
