/// <summary>
/// A listener of GenericInteraction, activated by the actor that interacted.
/// </summary>
public interface IInteraction
{
    void Activate(Actor actor);
}
