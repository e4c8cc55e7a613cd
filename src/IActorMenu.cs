/// <summary>
/// The menu of actor buttons.
/// </summary>
public interface IActorMenu
{
    void SetActorButtonsVisibility(bool visible);
}
