using UnityEngine;

/// <summary>
/// Lets the objects an actor collides with, or whose trigger it touches, react to it.
/// </summary>
public class DefaultCollisionController : BasicBehaviorController
{
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        Alter(collision.gameObject);
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        Alter(other.gameObject);
    }

    /// <summary>
    /// Calls Collide with the actor's object on every IAlterable behaviour of the other object.
    /// </summary>
    protected void Alter(GameObject other)
    {
        foreach (Component alterable in other.GetComponents(typeof(IAlterable)))
        {
            ((IAlterable)alterable).Collide(gameObject);
        }
    }
}
