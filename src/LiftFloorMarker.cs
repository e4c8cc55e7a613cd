/*
 * Marks a point on the cabin path whose y the cabin moves to for this floor.
 */
using UnityEngine;

public class LiftFloorMarker : MonoBehaviour {

  public Lift.Floor floor;
}
