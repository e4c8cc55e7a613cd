using UnityEngine;

/// <summary>
/// Helper class.
/// </summary>
public class ActorUtil {
    /// <summary>
    /// Determines if an actor of the GameObject <c>interactingObject</c> can interact with <c>target</c>.
    /// </summary>
    /// <returns><c>true</c>, if the target can be interacted with, <c>false</c> otherwise.</returns>
    /// <param name="interactingObject">GameObject interacting with the given target.</param>
    /// <param name="target">Target of an interaction.</param>
    public static bool ValidateInteractionWithGameObject(GameObject interactingObject, GameObject target) {
        ActorRestriction restriction = target.GetComponent<ActorRestriction>();
        if (restriction != null) {
            Actor[] actors = GetAllActors(interactingObject);
            if (actors == null) {
                return true;
            }
            foreach (Actor actor in actors) {
                if (restriction.ValidateActor(actor)) {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Gets all Actor components of a given GameObject.
    /// Used for objects that carry (or are parented to) Actors.
    /// </summary>
    /// <returns>All actors, <c>null</c> if none were found.</returns>
    /// <param name="obj">GameObject to be checked for Actors.</param>
    public static Actor[] GetAllActors(GameObject obj) {
        if (obj != null) {
            return obj.GetComponentsInChildren<Actor>();
        }
        return null;
    }

    /// <summary>
    /// Sets all Colliders on a GameObject either to active or inactive.
    /// </summary>
    /// <param name="target">GameObject whose colliders are set.</param>
    /// <param name="active">Indicates whether the colliders are set to active.</param>
    public static void SetAllCollidersEnabled(GameObject target, bool active) {
        Collider2D[] colliders2D = target.GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders2D) {
            collider.enabled = active;
        }
    }
}
