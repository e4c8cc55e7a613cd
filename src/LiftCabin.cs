/*
 * Moves the cabin between floors once the departure doors have shut. SendLift only stores the
 * target. The move starts on LiftController.DoorsClosed, tweening the cabin's y over 2.5 seconds
 * to the LiftFloorMarker under path whose floor matches. On arrival the static currentFloor is
 * updated and Arrived is raised, which opens that floor's doors. currentFloor is shared with
 * LiftButton and LiftController and is seeded from initFloor in Awake, before any Start reads it.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class LiftCabin : MonoBehaviour {

  public Lift.Floor initFloor = Lift.Floor.Ground;
  public static Lift.Floor currentFloor;
  public Transform path;
  public AudioClip liftSound;
  public AudioClip arrivedSound;

  public static event Action<Lift.Floor> Arrived;

  private LiftFloorMarker[] floors;
  private Lift.Floor targetFloor;

  private AudioSource source;

  private void Awake() {
    currentFloor = targetFloor = initFloor;
    floors = path.GetComponentsInChildren<LiftFloorMarker>();

    if (liftSound == null) {
      Debug.Log("No lift sound found on " + name);
    }

    if (arrivedSound == null) {
      Debug.Log("No arrived sound found on " + name);
    }

    source = gameObject.GetComponent<AudioSource>();
  }

  private void OnEnable() {
    LiftButton.SendLift += HandleSendLift;
    LiftController.DoorsClosed += HandleDoorsClosed;
  }

  private void OnDisable() {
    LiftController.DoorsClosed -= HandleDoorsClosed;
    LiftButton.SendLift -= HandleSendLift;
  }

  private void HandleSendLift(Lift.Floor floor, Lift.Direction dir) {
    targetFloor = floor;
  }

  /// <summary>
  /// If no marker has the target floor, the cabin does not move and Arrived is never raised.
  /// </summary>
  private void HandleDoorsClosed() {
    foreach(LiftFloorMarker floor in floors) {
      if (floor.floor == targetFloor) {
        iTween.MoveTo(gameObject,
                      iTween.Hash("y", floor.transform.position.y,
                                  "time", 2.5f,
                                  "easeType","linear",
                                  "oncomplete", "OnArrived"));

        if (source != null && liftSound != null) {
          source.PlayOneShot(liftSound);
        }

        break;
      }
    }
  }

  /// <summary>
  /// iTween calls this by name when the move ends. currentFloor changes only here, so during the
  /// trip it still names the departure floor.
  /// </summary>
  private void OnArrived() {
    currentFloor = targetFloor;
    Action<Lift.Floor> handler = Arrived;
    if (handler != null) { handler(targetFloor); }

    if (source != null && arrivedSound != null) {
      source.PlayOneShot(arrivedSound);
    }
  }

  private void OnDestroy() {
    if (source != null) {
      source.Stop();
      source.clip = null;
      Destroy(source);
    }
  }
}
