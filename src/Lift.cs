/*
 * Defines the lift's two directions and three floors, and maps a button press to the adjacent
 * floor.
 */
using UnityEngine;

public class Lift {

  public enum Direction {
    Down,
    Up
  }

  public enum Floor {
    Basement,
    Ground,
    First
  }

  /// <summary>
  /// Moves at most one floor. At either end the same floor comes back; for example, Basement with
  /// Down returns Basement, which LiftButton treats as nothing to do.
  /// </summary>
  public static Floor GetTargetFloor(Floor floor, Direction direction) {
    Floor targetFloor = floor;
    switch (floor) {
      case Floor.Basement:
        if (direction == Direction.Up) {
          targetFloor = Floor.Ground;
        }
        break;
      case Floor.Ground:
        if (direction == Direction.Up) {
          targetFloor = Floor.First;
        } else {
          targetFloor = Floor.Basement;
        }
        break;
      case Floor.First:
        if (direction == Direction.Down) {
          targetFloor = Floor.Ground;
        }
        break;
    }

    return targetFloor;
  }
}
