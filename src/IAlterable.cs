using UnityEngine;

/// <summary>
/// An object that reacts when an actor collides with it.
/// </summary>
public interface IAlterable
{
    void Collide(GameObject other);
}
