using UnityEngine;

/// <summary>
/// Disallows movement to any (inheriting) DefaultMovementController based movement.
/// Usually this is used to override ChangeableMovementController behaviours.
/// </summary>
public class BlockedMovement : DefaultMovementController {
    public BlockedMovement() : base() {
        moveSpeed = 0f;
        maxSpeed = 0f;
    }

    /// <summary>
    /// Do not set any move speed. No movement is possible in this behaviour.
    /// </summary>
    public override void SetMoveSpeed(float speed) {
        Debug.Log("Blocked Movement: moveSpeed is " + speed);
    }
}
