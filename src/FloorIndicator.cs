/*
 * Lights this floor's indicator when the cabin arrives here and darkens it when any lift door
 * finishes closing.
 */
using UnityEngine;

public class FloorIndicator : MonoBehaviour {

  public Lift.Floor floor;
  public SpriteRenderer onState;

  private void Awake() {
    if (onState == null) {
      Debug.Log("No onState found on " + name);
    } else {
      // Only the Ground indicator starts lit, whatever the cabin's initFloor is.
      onState.enabled = false;

      if (floor == Lift.Floor.Ground) {
        onState.enabled = true;
      }
    }
  }

  private void OnEnable() {
    LiftCabin.Arrived += HandleArrived;
    LiftDoor.Closed += HandleDoorsClosed;
  }

  private void OnDisable() {
    LiftCabin.Arrived -= HandleArrived;
    LiftDoor.Closed -= HandleDoorsClosed;
  }


  /// <summary>
  /// The floor argument is ignored, so every indicator goes dark whenever any floor's doors close.
  /// </summary>
  private void HandleDoorsClosed(Lift.Floor floor) {
    if (onState != null) {
      onState.enabled = false;
    }
  }

  private void HandleArrived(Lift.Floor obj) {
    if (obj == floor && onState != null) {
      onState.enabled = true;
    }
  }
}
