using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets an actor use what it is in reach of: the trigger areas it is in.
/// </summary>
public class DefaultInteractionController : BasicBehaviorController
{
    /// <summary>
    /// While occupied, the actor does not move by input.
    /// </summary>
    [HideInInspector]
    public bool occupied;

    /// <summary>
    /// Tags of the objects this controller can interact with, e.g. "Player" and "Item" for carrying.
    /// </summary>
    public string[] interactionTags;

    /// <summary>
    /// The actor this controller acts for.
    /// </summary>
    protected Actor actor;

    /// <summary>
    /// The trigger areas the actor is in.
    /// </summary>
    protected List<GameObject> contactAreas;

    protected virtual void Awake()
    {
        actor = GetComponent<Actor>();
        contactAreas = new List<GameObject>();
    }

    /// <summary>
    /// Interacts with the first contact area that allows this actor and takes the interaction.
    /// </summary>
    /// <returns><c>true</c>, if an interaction happened, <c>false</c> otherwise.</returns>
    public virtual bool AttemptInteraction()
    {
        foreach (GameObject area in contactAreas.ToArray())
        {
            if (area == null || !area.activeInHierarchy)
            {
                continue;
            }

            if (ActorUtil.ValidateInteractionWithGameObject(gameObject, area) && InteractWithGameObject(area))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses every ISwitch behaviour of the given object.
    /// </summary>
    /// <returns><c>true</c> if the object has any, <c>false</c> otherwise.</returns>
    protected virtual bool InteractWithGameObject(GameObject other)
    {
        Component[] switches = other.GetComponents(typeof(ISwitch));
        foreach (Component s in switches)
        {
            ((ISwitch)s).Use(actor);
        }
        return switches.Length > 0;
    }

    public bool CanInteractWith(string tag)
    {
        return System.Array.IndexOf(interactionTags, tag) > -1;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        contactAreas.Add(other.gameObject);
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        contactAreas.Remove(other.gameObject);
    }
}
