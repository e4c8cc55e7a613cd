using UnityEngine;

/// <summary>
/// Handles the collider under a pointer that went down.
/// </summary>
public interface IInputDownBehaviour
{
    void HandleInputDown(Collider2D target);
}
