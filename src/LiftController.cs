/*
 * Runs the pair of doors on one floor and turns their events into lift-wide signals. Awake picks
 * the left and right LiftDoor children and stamps them with this floor. At Start the doors snap
 * open if the cabin is here and snap shut otherwise. After that, a SendLift closes them when the
 * cabin is on this floor, and the cabin's arrival here opens them. When the left door reports that
 * it has finished moving on this floor, the static DoorsOpened or DoorsClosed event is raised.
 */
using UnityEngine;
using System;

public class LiftController : MonoBehaviour {

  private LiftDoor doorLeft;
  private LiftDoor doorRight;
  /// <summary>
  /// Reflects the left door only.
  /// </summary>
  private LiftDoor.Status status { get { return doorLeft.status; } }

  public Lift.Floor floor;
  public GameObject bump;

  public static event Action DoorsOpened;
  public static event Action DoorsClosed;

  private void Awake() {
    LiftDoor[] doors = GetComponentsInChildren<LiftDoor>();
    foreach (LiftDoor door in doors) {
      if (door.doorPosition == LiftDoor.Position.Left) {
        doorLeft = door;
        doorLeft.floor = floor;
      } else if (door.doorPosition == LiftDoor.Position.Right) {
        doorRight = door;
        doorRight.floor = floor;
      }
    }

    if (doorLeft == null) {
      Debug.LogError("No left door set on " + name + "!");
    }

    if (doorRight == null) {
      Debug.LogError("No right door set on " + name + "!");
    }
  }

  /// <summary>
  /// Instant moves raise no door events, so neither DoorsOpened nor DoorsClosed fires at scene
  /// start.
  /// </summary>
  private void Start() {
    if (LiftCabin.currentFloor == floor) {
      OpenDoors(true);
    } else {
      CloseDoors(true);
    }
  }

  private void OnEnable() {
    LiftButton.SendLift += HandleSendLift;
    LiftCabin.Arrived += HandleCabArrived;
    LiftDoor.Opened += HandleOpened;
    LiftDoor.Closed += HandleClosed;
  }

  private void OnDisable() {
    LiftButton.SendLift -= HandleSendLift;
    LiftCabin.Arrived -= HandleCabArrived;
    LiftDoor.Opened -= HandleOpened;
    LiftDoor.Closed -= HandleClosed;
  }

  private void HandleSendLift(Lift.Floor floor, Lift.Direction dir) {
    // currentFloor still holds the departure floor at this point, so only the controller where the
    // cabin waits closes its doors.
    if (this.floor == LiftCabin.currentFloor) {
      CloseDoors();
    }
  }

  private void HandleCabArrived(Lift.Floor floor) {
    if (this.floor == floor) {
      OpenDoors();
    }
  }

  private void HandleClosed(Lift.Floor floor) {
    if (this.floor == floor) {
      OnDoorsClosed();
    }
  }

  private void HandleOpened(Lift.Floor floor) {
    if (this.floor == floor) {
      OnDoorsOpened();
    }
  }

  /// <summary>
  /// bump is switched on before the doors start opening and switched off right after closing is
  /// requested.
  /// </summary>
  private void OpenDoors(bool instantly = false) {
    if (bump != null) {
      bump.SetActive(true);
    }

    doorLeft.Open(instantly);
    doorRight.Open(instantly);
  }

  private void CloseDoors(bool instantly = false) {
    doorLeft.Close(instantly);
    doorRight.Close(instantly);

    if (bump != null) {
      bump.SetActive(false);
    }
  }

  private void OnDoorsClosed() {
    Action handler = DoorsClosed;
    if (handler != null) { handler(); }
  }

  private void OnDoorsOpened() {
    Action handler = DoorsOpened;
    if (handler != null) { handler(); }
  }
}
