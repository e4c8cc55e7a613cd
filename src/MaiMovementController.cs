using UnityEngine;

/// <summary>
/// Movement controller for Mai.
/// </summary>
public class MaiMovementController : DefaultMovementController {
    public MaiMovementController() {
    }

    /// <summary>
    /// Jump this instance if not crawling
    /// </summary>
    public override void Jump() {
        if (!anim.GetBool("Crawling")) {
            base.Jump();
        }
    }
}
