using UnityEngine;

/// <summary>
/// Base class for transport objects, be it Melissa carrying Mai or
/// someone lifting up a box or item.
/// </summary>
public class TransportInteraction : DefaultInteractionController {
    protected delegate bool ActorInteractionBehaviour(Actor actor);
    protected delegate bool ItemInteractionBehaviour(GameObject item);
    protected delegate bool DropInteraction();
    protected delegate void ActorLiftModification(Actor actor);
    protected delegate void ItemLiftModification(GameObject item);
    protected delegate void ObjectDropModification(GameObject transportedObject);

    /// <summary>
    /// Event occuring when the actor starts carrying another object.
    /// </summary>
    public static event System.Action StartCarrying;

    /// <summary>
    /// Event occuring when the actor has stopped carrying another object.
    /// </summary>
    public static event System.Action StopCarrying;

    /// <summary>
    /// The transported object
    /// </summary>
    protected GameObject transportedObject;

    /// <summary>
    /// The transport position
    /// </summary>
    protected Transform transportPosition;

    /// <summary>
    /// Sorting layer of carried object
    /// </summary>
    protected string objectSortingLayer;

    /// <summary>
    /// Sorting order of carried object
    /// </summary>
    protected int objectSortingOrder;

    /// <summary>
    /// Sprite renderer of carried object
    /// </summary>
    protected SpriteRenderer objectSpriteRenderer;

    /// <summary>
    /// Actor interaction delegate
    /// </summary>
    protected ActorInteractionBehaviour actorInteraction;
    
    /// <summary>
    /// Actor lift preparation behaviour delegate
    /// </summary>
    protected ActorLiftModification liftActorModification;

    /// <summary>
    /// Item interaction delegate
    /// </summary>
    protected ItemInteractionBehaviour itemInteraction;
    
    /// <summary>
    /// Item lift preparation behaviour delegate
    /// </summary>
    protected ItemLiftModification liftItemModification;
    
    /// <summary>
    /// Drop interaction delegate
    /// </summary>
    protected DropInteraction dropInteraction;
    
    /// <summary>
    /// Drop behaviour modification delegate
    /// </summary>
    protected ObjectDropModification dropModification;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        transportPosition = transform.FindChild("TransportPosition");
        if (transportPosition == null) {
            Debug.LogError("Failed to access TransportPosition game object!");
        }

        if (CanInteractWith("Player")) {
            actorInteraction = LiftActor;
            liftActorModification = PrepareActorForLifting;
        }

        if (CanInteractWith("Item")) {
            itemInteraction = LiftItem;
            liftItemModification = PrepareItemForLifting;
        }

        dropInteraction = DropTransportedObject;
        dropModification = PrepareObjectForDrop;
    }

    /// <summary>
    /// Attempts the interaction with an environment object.
    /// </summary>
    /// <returns><c>true</c>, if the interaction succeeded, <c>false</c> otherwise.</returns>
    public override bool AttemptInteraction() {
        if (occupied) {
            return false;
        }

        if (dropInteraction != null && dropInteraction()) {
            return true;
        }

        return base.AttemptInteraction();
    }

    /// <summary>
    /// The interaction context function interacting with a game object.
    /// Performs default checks for the tags "Player" and "Item", using the 
    /// interaction behaviour objects if they are set (not null). Otherwise interacts with
    /// the base class.
    /// </summary>
    /// <returns><c>true</c> if there was an interaction, <c>false</c> otherwise.</returns>
    /// <param name="other">Other game object.</param>
    protected override bool InteractWithGameObject(GameObject other) {
        bool injectedInteractionResult = false;
        switch (other.tag)
        {
            case "Player":
                Actor actor = other.transform.GetComponent<Actor>();
                if (actor != null && actorInteraction != null) {
                    injectedInteractionResult = actorInteraction(actor);
                }
                break;
            case "Item":
                if (itemInteraction != null) {
                    injectedInteractionResult = itemInteraction(other);
                }
                break;
            default:
                injectedInteractionResult = base.InteractWithGameObject(other);
                break;
        }

        return injectedInteractionResult;
    }

    /// <summary>
    /// Lift up an actor.
    /// </summary>
    /// <returns><c>true</c> if anything was lifted, <c>false</c> otherwise</returns>
    /// <param name="actor">The actor to be lifted</param>
    protected virtual bool LiftActor(Actor actor) {
        transportedObject = actor.gameObject;
        if (liftActorModification != null) {
            liftActorModification(actor);
        }
        OnStartCarrying();
        return true;
    }

    /// <summary>
    /// Lift up an item.
    /// </summary>
    /// <returns><c>true</c> if anything was lifted, <c>false</c> otherwise</returns>
    /// <param name="item">The item to be lifted</param>
    protected virtual bool LiftItem(GameObject item) {
        transportedObject = item;
        if (liftItemModification != null) {
            liftItemModification(item);
        }
        OnStartCarrying();
        return true;
    }
    
    /// <summary>
    /// Drops the transported object.
    /// </summary>
    /// <returns><c>true</c> if the finished operation was successful, <c>false</c> otherwise.</returns>
    protected virtual bool DropTransportedObject() {
        if (transportedObject != null) {
            if (dropModification != null) {
                dropModification(transportedObject);
            }
            transportedObject = null;
            OnStopCarrying();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Prepares the actor for lifting, i.e. make it parented to this object, 
    /// and phased out.
    /// </summary>
    /// <param name="actor">Actor.</param>
    protected virtual void PrepareActorForLifting(Actor actor) {
        PhaseOutObject(actor.gameObject);
        SynchFacingDirections(actor, this.actor);
        ParentObject(actor.gameObject);
        actor.transform.position = CalculateTransportPosition(actor, transportPosition);
    }

    /// <summary>
    /// Prepares the item for lifting, i.e. make it parented to this object.
    /// </summary>
    /// <param name="item">Item to be lifted</param>
    protected virtual void PrepareItemForLifting(GameObject item) {
        PhaseOutObject(item);
        ParentObject(item);
        foreach (Component behaviour in item.GetComponents(typeof(ILiftBehaviour))) {
            ((ILiftBehaviour)behaviour).HandleLift();
        }
    }

    /// <summary>
    /// Prepares the object for being dropped, i.e. make it unparented towards this object, 
    /// and phased in.
    /// </summary>
    /// <param name="transportedObject">Transported object.</param>
    protected virtual void PrepareObjectForDrop(GameObject transportedObject) {
        UnparentObject(transportedObject);
        PhaseInObject(transportedObject);
        foreach (Component behaviour in transportedObject.GetComponents(typeof(IDropBehaviour))) {
            ((IDropBehaviour)behaviour).HandleDrop();
        }
    }

    /// <summary>
    /// Synchs facing direction of both actors.
    /// </summary>
    /// <param name="actor">Actor whose orientation is changed so that it faces the same direction as otherActor.</param>
    /// <param name="otherActor">Other actor that is taken as the basis of orientation.</param>
    protected void SynchFacingDirections(Actor actor, Actor otherActor) {
        if (actor != null && otherActor != null) {
            if (otherActor.movementController.facingRight != actor.movementController.facingRight) {
                actor.movementController.Flip();
            }
        }
    }

    /// <summary>
    /// Parents the given object.
    /// </summary>
    /// <param name="obj">Object.</param>
    protected virtual void ParentObject(GameObject obj) {
        if (obj.transform.parent != transform) {
            obj.transform.parent = transform;
        }
    }

    /// <summary>
    /// Unparents the given object, if it was parented.
    /// </summary>
    /// <param name="obj">Object.</param>
    protected virtual void UnparentObject(GameObject obj) {
        if (obj.transform.parent == transform) {
            obj.transform.parent = null;
        }
    }

    /// <summary>
    /// Phases the given object out, so that it does not interact with 
    /// the game physically but visually.
    /// </summary>
    /// <param name="target">Target.</param>
    protected void PhaseOutObject(GameObject target) {
        SetAllCollidersEnabled(target, false);
        target.rigidbody2D.isKinematic = true;
    }

    /// <summary>
    /// Phases the given object in, so that it is interacting with the game
    /// again.
    /// </summary>
    /// <param name="target">Target.</param>
    protected void PhaseInObject(GameObject target) {
        SetAllCollidersEnabled(target, true);
        target.rigidbody2D.isKinematic = false;
    }

    /// <summary>
    /// Sets all colliders of the given object either to enabled or to disabled.
    /// </summary>
    /// <param name="target">Object of which Colliders will be set.</param>
    /// <param name="active">If set to <c>true</c>, the Colliders are enabled.</param>
    protected void SetAllCollidersEnabled(GameObject target, bool active) {
        Collider2D[] colliders2D = target.GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders2D) {
            collider.enabled = active;
        }
    }

    /// <summary>
    /// Forces the given actor to walk in the animation.
    /// </summary>
    /// <param name="actor">Actor.</param>
    protected void ForceWalkAnimation(Actor actor) {
        actor.Animator.SetBool("DoWalk", true);
        actor.movementController.PlayMoveSound();
    }

    /// <summary>
    /// Stops forced walk animation for the given actor.
    /// </summary>
    /// <param name="actor">Actor which stops walking.</param>
    protected void StopForcedWalkAnimation(Actor actor) {
        actor.Animator.SetBool("DoWalk", false);
        actor.movementController.StopMoveSound();
    }

    /// <summary>
    /// Sets the sorting order in the same layer as this.Actor.
    /// Also stores the current sorting order and layer of the object so it
    /// can be reset later on.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="sortingOrder">Sorting order.</param>
    /// <param name="storeOrder">If set to <c>true</c>, store current sorting order.</param>
    protected void SetObjectSortingOrder(GameObject target, int sortingOrder, bool storeOrder = true) {
        objectSpriteRenderer = target.GetComponent<SpriteRenderer>();
        if (objectSpriteRenderer != null) {
            if (storeOrder) {
                objectSortingLayer = objectSpriteRenderer.sortingLayerName;
                objectSortingOrder = objectSpriteRenderer.sortingOrder;
            }
            objectSpriteRenderer.sortingLayerName = actor.spriteRenderer.sortingLayerName;
            objectSpriteRenderer.sortingOrder = sortingOrder;
        }
    }

    /// <summary>
    /// Restores the object's sorting order, which has been set by SetObjectSortingOrder,
    /// which stored the orginal values.
    /// </summary>
    protected void RestoreObjectSortingOrder(GameObject target) {
        if (objectSpriteRenderer != null) {
            objectSpriteRenderer.sortingLayerName = objectSortingLayer;
            objectSpriteRenderer.sortingOrder = objectSortingOrder;

            objectSortingOrder = 0;
            objectSortingLayer = null;
            objectSpriteRenderer = null;
        }
    }

    /// <summary>
    /// Calculates the carry position.
    /// </summary>
    /// <returns>The transport position.</returns>
    /// <param name="actor">For the actor's offset.</param>
    /// <param name="pos">Positions on which the offset stands.</param>
    protected Vector3 CalculateTransportPosition(Actor actor, Transform pos) {
        return (pos.position + (actor.transform.position - actor.TransportAnchor.position));
    }

    /// <summary>
    /// Raises the start carrying and invokes the event.
    /// </summary>
    protected void OnStartCarrying() {
        System.Action handler = StartCarrying;
        if (handler != null) {
            handler();
        }
    }

    /// <summary>
    /// Raises the stop carrying and invokes the event.
    /// </summary>
    protected void OnStopCarrying() {
        System.Action handler = StopCarrying;
        if (handler != null) {
            handler();
        }
    }
}
