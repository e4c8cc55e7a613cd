using UnityEngine;

/// <summary>
/// Base of an actor's controllers. The actor hands over its Animator through SetAnimator.
/// </summary>
public class BasicBehaviorController : MonoBehaviour
{
    /// <summary>
    /// The actor's animator.
    /// </summary>
    protected Animator anim;

    public void SetAnimator(Animator animator)
    {
        anim = animator;
    }
}
