using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main controller for a given actor
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class Actor : MonoBehaviour
{
    public enum Name
    {
        Mai,
        Achim,
        Melissa,
        Jan,
        None
    }

    public static Actor.Name[] allActors = new Actor.Name[] { Actor.Name.Melissa,
                                                              Actor.Name.Achim, 
                                                              Actor.Name.Jan, 
                                                              Actor.Name.Mai
                                                            };

    #region Public fields
    /// <summary>
    /// The actor.
    /// </summary>
    public Name actorName;

    /// <summary>
    /// The movement controller
    /// </summary>
    public DefaultMovementController movementController;

    /// <summary>
    /// The environment interaction controller
    /// </summary>
    public DefaultCollisionController collisionController;

    /// <summary>
    /// The environment interaction controller
    /// </summary>
    public DefaultInteractionController interactionController;

    /// <summary>
    /// The sprite renderer.
    /// </summary>
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Position check to see if the actor is grounded, i.e. if it touches ground objects.
    /// </summary>
    public Transform groundCheck;

    /// <summary>
    /// Indicates whether this actor can read signposts.
    /// </summary>
    public bool canRead;

    /// <summary>
    /// Indicates whether this actor can hear .
    /// </summary>
    public bool canHearLikeABat;

    /// <summary>
    /// The foot collider.
    /// </summary>
    public CircleCollider2D footCollider;

    /// <summary>
    /// The Audio clip to be played, on interacting with a gameObject causes undesired result, i.e not confirm interaction
    /// P3 - When Melissa tries to pick a box and there is no box next to her it will make a 'huuh' sound
    /// </summary>
    public AudioClip negativeInteractionClip;

    /// <summary>
    /// Keys exclusively for Melissa in P3.2, whose sorting order follows the actor's.
    /// </summary>
    [Header("Only relevant for Melissa in P 3.2")]
    public GameObject keys;

    #endregion

    #region Private fields

    /// <summary>
    /// The animator on this actor
    /// </summary>
    private Animator anim;

    /// <summary>
    /// The transport anchor, relative position which will be anchored to the transporting actor.
    /// </summary>
    private Transform transportAnchor;

    /// <summary>
    /// The anchor for the camera.
    /// </summary>
    private Transform cameraAnchor;

    /// <summary>
    /// Layer in which other objects reside which would obstruct movement like rivers or walls
    /// </summary>
    private LayerMask whatIsGround;

    /// <summary>
    /// The grounded. Whether the actor is grounded on an object or not
    /// </summary>
    private bool grounded;

    /// <summary>
    /// Obstacle checks, positions just in <direction of actor> from the actor position
    /// at object level
    /// </summary>
    private OverlapCheck[] obstacleChecks;

    /// <summary>
    /// Gets or sets the input
    /// </summary>
    private IInput input;

    /// <summary>
    /// Radius to which the actor is grounded
    /// </summary>
    public float groundRadius = 0.2f;

    /// <summary>
    /// the AudioSource on the object
    /// </summary>
    private AudioSource source;

    #endregion

    /// <summary>
    /// Indicates whether this <see cref="Actor"/> is active.
    /// </summary>
    public bool Active { get; set; }

    public int SortingOrder {
        get {
            if (spriteRenderer) {
                return spriteRenderer.sortingOrder;
            }
            return 0;
        }
        private set {
            if (spriteRenderer) {
                spriteRenderer.sortingOrder = value;
            }
            else {
                Debug.LogError("sprite render not set in Actor " + name);
            }
        }
    }

    /// <summary>
    /// Gets the animator.
    /// </summary>
    /// <value>The animator.</value>
    public Animator Animator {
        get {
            return anim;
        }
    }

    /// <summary>
    /// Gets the transport anchor.
    /// </summary>
    public Transform TransportAnchor {
        get {
            return transportAnchor;
        }
    }

    /// <summary>
    /// Gets the camera anchor.
    /// </summary>
    /// <value>The camera anchor.</value>
    public Transform CameraAnchor {
        get {
            return cameraAnchor;
        }
    }

    /// <summary>
    /// gets the necessary components if they are not set
    /// </summary>
    void Awake() {
        if (movementController == null) {
            Debug.Log("No move behavior found on actor '" + name + "'. Attempt to access component dynamically.");
            movementController = GetComponent<DefaultMovementController>();
        }

        if (collisionController == null) {
            Debug.Log("No collision controller behavior found on actor '" + name + "'. Attempt to access component dynamically.");
            collisionController = GetComponent<DefaultCollisionController>();
        }

        if (interactionController == null) {
            Debug.Log("No interaction controller behavior found on actor '" + name + "'. Attempt to access component dynamically.");
            interactionController = GetComponent<DefaultInteractionController>();
        }

        if (spriteRenderer == null) {
            Debug.Log("No spriteRenderer renderer found on actor '" + name + "'. Attempt to access component dynamically.");
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (groundCheck == null) {
            groundCheck = transform.Find("GroundCheck");
        }

        if (obstacleChecks == null) {
            obstacleChecks = GetComponents<OverlapCheck>();
        }

        anim = GetComponent<Animator>();

        transportAnchor = transform.FindChild("TransportAnchor");
        if (transportAnchor == null) {
            Debug.LogWarning("No TransportAnchor found in actor " + actorName);
        }

        cameraAnchor = transform.FindChild("CameraPivot");
        if (cameraAnchor == null) {
            Debug.LogWarning("No CameraPivot found in actor " + actorName);
        }

        if (movementController != null) {
            movementController.SetAnimator(anim);
        }
        if (collisionController != null) {
            collisionController.SetAnimator(anim);
        }
        if (interactionController != null) {
            interactionController.SetAnimator(anim);
        }
        if (footCollider == null) {
            Debug.LogWarning("No footCollider found on Actor " + name);
        }

        source = this.gameObject.GetComponent<AudioSource>();

        if (negativeInteractionClip == null)
        {
            Debug.Log("No negativeInteractionClip found on Actor " + name);
        }
    }

    void FixedUpdate() {
        if (!Active) {
            return;
        }
        UpdateGroundCheck();
        UpdateMovement();
    }

    /// <summary>
    /// Raises the jump and interact events
    /// </summary>
    void Update() {
        if (!Active) {
            return;
        }

        if (grounded && input.GetJumpButtonDown()) {
            grounded = false;
            movementController.Jump();
        } else if (grounded && input.GetActionButtonDown()) {

            // stop on a valid interaction, otherwise play the negative interaction sound
            if (interactionController.AttemptInteraction()) {
                StopMoving();
            }
            else if (source != null && !source.isPlaying && negativeInteractionClip != null)
            {
                source.PlayOneShot(negativeInteractionClip);
            }
        }
    }

    /// <summary>
    /// Activates the Character.
    /// </summary>
    /// <param name="sortingOrder">Sorting order value to decide in whose foreground this actor is
    ///                            displayed</param>
    public void Activate(int sortingOrder) {
        Active = true;
        SortingOrder = sortingOrder;
        UpdateKeySortingOrder();
    }

    /// <summary>
    /// Deactivates the Character.
    /// </summary>
    /// <param name="sortingOrder">Sorting order value.</param>
    public void Deactivate(int sortingOrder) {
        movementController.Freeze();
        SortingOrder = sortingOrder;
        Active = false;
        UpdateKeySortingOrder();
    }

    /// <summary>
    /// Sets what gameobjects the actor is grounded on
    /// </summary>
    /// <param name="whatIsGround">What is ground.</param>
    public void SetWhatIsGround(LayerMask whatIsGround) {
        this.whatIsGround = whatIsGround;
    }

    /// <summary>
    /// sets the input controller for the actor
    /// </summary>
    /// <param name="input">Input.</param>
    public void SetInput(IInput input) {
        this.input = input;

        UpdateGroundCheck();
        UpdateMovement();
    }

    /// <summary>
    /// Sets the actor's animation grounded, e.g. after falling from a cliff.
    /// </summary>
    public void SetToGround() {
        anim.SetBool("Ground", true);
    }

    /// <summary>
    /// Updates variables dependent on ground contact.
    /// Whether actor is grounded, how fast it falls down and if jumping sound needs to be played.
    /// </summary>
    public void UpdateGroundCheck() {
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
        if (anim != null) {
            anim.SetBool("Ground", grounded);
        }
    }

    /// <summary>
    /// Reads and updates the movement upon player input and checks for obstacles
    /// </summary>
    void UpdateMovement() {
        if (!interactionController.occupied) {
            movementController.grounded = grounded;
            float moveSpeed = input.GetMoveSpeed();
            movementController.UpdateDirection(moveSpeed);

            if (moveSpeed != 0f && obstacleChecks != null && PerformObstacleChecks()) {
                moveSpeed = 0;
            }

            movementController.SetMoveSpeed(moveSpeed);
        }
    }

    /// <summary>
    /// Stops the actor from moving.
    /// </summary>
    void StopMoving() {
        movementController.Halt();
    }

    /// <summary>
    /// Performs all obstacle checks attached to the object.
    /// </summary>
    /// <returns><c>true</c>, if obstacles were found, <c>false</c> otherwise.</returns>
    bool PerformObstacleChecks() {
        foreach (OverlapCheck check in obstacleChecks) {
            List<GameObject> obstacles = check.PerformCheck();
            if (obstacles != null) {
                obstacles.Clear();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable() {
    }

    public void UpdateKeySortingOrder() {
        if (actorName == Actor.Name.Melissa && keys != null) {
            int orderInLayer = renderer.sortingOrder;
            foreach (Renderer r in keys.GetComponentsInChildren<Renderer>()) {
                r.sortingOrder = orderInLayer;
            }
        }
    }

    /// <summary>
    /// Stop and destroy sound component on destruction of this object.
    /// </summary>
    void OnDestroy () {
        if (source != null)
        {
            source.Stop();
            source.clip = null;
            Destroy(source);
        }
    }
}
