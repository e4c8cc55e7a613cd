/*
 * Keeps track of the actors inside the lift's trigger and carries them with it. Actors are
 * recorded by name through the inherited actionDelegate and dropped in OnActorsExit. When any
 * button sends the lift, each recorded actor becomes kinematic, loses its colliders, is parented
 * to this transform and is moved to sorting layer id 6. When any floor's doors finish opening,
 * these steps are undone and the layer id is set to 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiftTriggerListener : AbstractOnEnterListener, IActorTriggerExitListener {

  /// <summary>
  /// Keyed by actor name, so each name is held once and repeated entries are ignored.
  /// </summary>
  private Dictionary<Actor.Name, Actor> actorList;

  private void Awake() {
    actionDelegate += AddActor;
    actorList = new Dictionary<Actor.Name, Actor>();
  }

  public void OnActorsExit(List<Actor> actors, int numActorsInTrigger) {
    RemovePlayer(actors, numActorsInTrigger);
  }

  private void AddActor(List<Actor> actors, int numActorsInTrigger) {
    foreach (Actor a in actors) {
      if (!actorList.ContainsKey(a.actorName)) {
        actorList.Add(a.actorName, a);
      }
    }
  }

  private void RemovePlayer(List<Actor> actors, int numActorsInTrigger) {
    foreach (Actor a in actors) {
      if (actorList.ContainsKey(a.actorName)) {
        actorList.Remove(a.actorName);
      }
    }
  }

  private void OnEnable() {
    LiftController.DoorsOpened += HandleCabinArrived;
    LiftButton.SendLift += HandleCabinDeparts;
  }

  private void OnDisable() {
    LiftController.DoorsOpened -= HandleCabinArrived;
    LiftButton.SendLift -= HandleCabinDeparts;
  }

  /// <summary>
  /// Actors stay in the list after being released; only OnActorsExit removes them.
  /// </summary>
  private void HandleCabinArrived() {
    foreach (KeyValuePair<Actor.Name, Actor> kvp in actorList) {
      Actor actor = kvp.Value;
      SpriteRenderer[] renderers = actor.GetComponentsInChildren<SpriteRenderer>();
      foreach (SpriteRenderer r in renderers) {
        r.sortingLayerID = 4;
      }
      actor.transform.parent = null;
      ActorUtil.SetAllCollidersEnabled(actor.gameObject, true);
      actor.rigidbody2D.isKinematic = false;
    }
  }

  private void HandleCabinDeparts(Lift.Floor floor, Lift.Direction direction) {
    foreach (KeyValuePair<Actor.Name, Actor> kvp in actorList) {
      Actor actor = kvp.Value;
      actor.rigidbody2D.isKinematic = true;
      ActorUtil.SetAllCollidersEnabled(actor.gameObject, false);

      // Reparents only when needed, so actors already riding are left as they are.
      if (actor.transform.parent != transform) {
        actor.transform.parent = transform;
      }

      SpriteRenderer[] renderers = actor.GetComponentsInChildren<SpriteRenderer>();
      foreach (SpriteRenderer r in renderers) {
        r.sortingLayerID = 6;
      }
    }
  }
}
