using System.Collections.Generic;

/// <summary>
/// Told by PlayerTrigger when actors leave it.
/// </summary>
public interface IActorTriggerExitListener
{
    void OnActorsExit(List<Actor> actors, int numActorsInTrigger);
}
