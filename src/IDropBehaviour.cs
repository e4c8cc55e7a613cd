/// <summary>
/// Runs when a carrying actor drops the object.
/// </summary>
public interface IDropBehaviour
{
    void HandleDrop();
}
