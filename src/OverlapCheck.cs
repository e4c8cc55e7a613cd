using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Checks a circle just in front of the actor for objects in the given layers. The circle turns
/// with the actor.
/// </summary>
public class OverlapCheck : MonoBehaviour
{
    /// <summary>
    /// Offset of the circle from the actor's position, for an actor facing right.
    /// </summary>
    public Vector2 offset = new Vector2(0.5f, 0f);
    public float radius = 0.1f;
    public LayerMask layerMask;

    /// <summary>
    /// Returns the objects found, or null when there are none.
    /// </summary>
    public List<GameObject> PerformCheck()
    {
        float direction = transform.localScale.x > 0 ? 1f : -1f;
        Vector2 point = new Vector2(transform.position.x + offset.x * direction, transform.position.y + offset.y);

        Collider2D[] hits = Physics2D.OverlapCircleAll(point, radius, layerMask);
        if (hits.Length == 0)
        {
            return null;
        }

        List<GameObject> found = new List<GameObject>();
        foreach (Collider2D hit in hits)
        {
            found.Add(hit.gameObject);
        }
        return found;
    }
}
