using System.Collections.Generic;

/// <summary>
/// Told by PlayerTrigger when actors enter it.
/// </summary>
public interface IActorTriggerEnterListener
{
    void OnActorsEnter(List<Actor> actors, int numActorsInTrigger);
}
