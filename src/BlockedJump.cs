using UnityEngine;

/// <summary>
/// Disallows jumping to any (inheriting) DefaultMovementController based movement.
/// Usually this is used to override ChangeableMovementController behaviours.
/// </summary>
public class BlockedJump : DefaultMovementController {
    public BlockedJump() : base() {
        jumpForce = 0f;
    }

    /// <summary>
    /// Do not do anything. No jumping is possible in this behavior.
    /// </summary>
    public override void Jump() {
    }
}
