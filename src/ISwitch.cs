/// <summary>
/// Something an actor uses with the action button.
/// </summary>
public interface ISwitch
{
    void Use(Actor actor);
}
