using UnityEngine;
using System.Collections;

/// <summary>
/// Special interaction handling for Melissa.
/// </summary>
public class MelissaInteractionController : DefaultInteractionController {
    /// <summary>
    /// The stick animation.
    /// </summary>
    public AnimationClip stickAnim;

    /// <summary>
    /// How long one stick stroke anim takes. Since the anim goes forth and back, this is half the animation clip length.
    /// </summary>
    private float animLength;

    /// <summary>
    /// The stick area.
    /// </summary>
    public Transform stickCheck;

    /// <summary>
    /// The stick stroke sound.
    /// </summary>
    public AudioClip stickStrokeSound;

    /// <summary>
    /// The stick area path-following component.
    /// </summary>
    private FollowPath followPath;

    /// <summary>
    /// The stick collider.
    /// </summary>
    private CircleCollider2D stickCollider;

    /// <summary>
    /// The AudioSource.
    /// </summary>
    private AudioSource source;

    /// <summary>
    /// Initializes required components.
    /// </summary>
    void Start() {
        if (stickAnim == null) {
            Debug.LogError("Stick animation not set in Melissa interaction controller");
            return;
        }
        animLength = stickAnim.length / 2;

        if (stickCheck == null) {
            Debug.Log("No stickCheck found on actor '" + name + "'. Attempt to access component dynamically.");
            stickCheck = transform.Find("stickCheck");
        }

        if (stickCheck != null) {
            followPath = stickCheck.GetComponent<FollowPath>();
            stickCollider = stickCheck.GetComponent<CircleCollider2D>();
            source = stickCheck.GetComponent<AudioSource>();
            if (source == null) {
                Debug.LogError("No AudioSource found on actor " + name);
            }
        }

        if (stickStrokeSound == null) {
            Debug.LogWarning("No stickStrokeSound found on actor " + name);
        }
    }

    /// <summary>
    /// Attempts to interact with the environment by checking the list of contact areas.
    /// </summary>
    /// <returns><c>true</c>, if an interaction happened, <c>false</c> otherwise.</returns>
    public override bool AttemptInteraction() {
        if (!base.AttemptInteraction()) {
            if (!occupied) {
                StartCoroutine(StickStroke());
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Strikes a surface with a stick.
    /// </summary>
    /// <returns>The stroke.</returns>
    private IEnumerator StickStroke() {
        anim.SetTrigger("StickStrike");
        if (source != null && stickStrokeSound != null) {
            source.PlayOneShot(stickStrokeSound, 2f);
        }

        occupied = true;
        rigidbody2D.isKinematic = true;
        if (followPath) {
            stickCollider.enabled = true;
            followPath.StartMovement();
        }
        yield return new WaitForSeconds(animLength);
        if (followPath) {
            stickCollider.enabled = false;
            followPath.StopMovement();
        }
        yield return new WaitForSeconds(animLength);
        rigidbody2D.isKinematic = false;
        occupied = false;
    }

    /// <summary>
    /// Stop and destroy sound component on destruction of this object.
    /// </summary>
    private void OnDestroy () {
        if (source != null) {
            source.Stop();
            source.clip = null;
            Destroy(source);
        }
    }

}
