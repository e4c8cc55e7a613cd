using UnityEngine;

/// <summary>
/// Controls movement for a given actor
/// </summary>
public class DefaultMovementController : BasicBehaviorController
{
    /// <summary>
    /// Whether the actor is grounded to platform or not
    /// </summary>
    [HideInInspector]
    public bool grounded;

    /// <summary>
    /// The sound to be played when Melissa moves
    /// </summary>
    public AudioClip walkSound;

    /// <summary>
    /// Various sounds to be played when Melissa jumps
    /// </summary>
    public AudioClip[] jumpSounds;

    /// <summary>
    /// AudioSource for playing the jump clip
    /// </summary>
    public AudioSource jumpSource;

    /// <summary>
    /// crawling sound file
    /// </summary>
    public AudioClip crawlClip;

    /// <summary>
    /// audio source for crawling
    /// </summary>
    public AudioSource crawlSource;

    /// <summary>
    /// Whether is actor is crawling or not
    /// </summary>
    private bool crawling;

    /// <summary>
    /// the original AudioSource attached to actor
    /// </summary>
    private AudioSource source;

    /// <summary>
    /// The move speed.
    /// </summary>
    protected float moveSpeed;

    /// <summary>
    /// The amount of force added when Melissa jumps
    /// </summary>
    public float jumpForce = 550f;

    /// <summary>
    /// The maximum move speed
    /// </summary>
    public float maxSpeed = 5f;

    public bool facingRight {
        get { return transform.localScale.x > 0; }
    }

    void Awake() {
        source = GetComponent<AudioSource>();

        if (source == null) {
            Debug.LogWarning("No AudioSource found on actor " + name);
        }
        else {
            source.volume = 1f;
        }

        if (walkSound == null) {
            Debug.LogWarning("No Walksound found on actor " + name);
        }

        Freeze();
    }

    void OnEnable()
    {
        MaiCollisionController.EnterTunnel += HandleEnterTunnel;
        MaiCollisionController.ExitTunnel += HandleExitTunnel;
    }

    void OnDisable()
    {
        MaiCollisionController.EnterTunnel -= HandleEnterTunnel;
        MaiCollisionController.ExitTunnel -= HandleExitTunnel;
    }

    void FixedUpdate() {
        anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
    }

    /// <summary>
    /// Updates the direction for Melissa.
    /// </summary>
    /// <param name="speed">Speed used to determine new orientation.</param>
	public virtual void UpdateDirection(float speed) {
        if ((speed > 0f && !facingRight) || (speed < 0f && facingRight)) {
            Flip();
        }
    }

    /// <summary>
    /// Sets the movement speed of Melissa and
    /// invokes running and walking sounds and animations.
    /// </summary>
    /// <param name="speed">Speed.</param>
	public virtual void SetMoveSpeed(float speed) {
        rigidbody2D.velocity = new Vector2(speed * maxSpeed, rigidbody2D.velocity.y);

        if (anim != null) {
            anim.SetFloat("Speed", Mathf.Abs(speed));
        }

        if (grounded)
        {
            if (crawling)
            {
                if (speed != 0)
                {
                    PlayCrawlSound();
                }
                else if (moveSpeed != 0)
                {
                    StopCrawlSound();
                }
            }
            else
            {
                if (speed != 0)
                {
                    PlayMoveSound();
                }
                else if (moveSpeed != 0)
                {
                    StopMoveSound();
                }
            }
        }
        else
        {
            StopMoveSound();
            StopCrawlSound();
        }

        moveSpeed = speed;
	}

    /// <summary>
    /// If there's an AudioSource and a walk sound, play it until it ends.
    /// </summary>
    public void PlayMoveSound() {
        if (source != null && walkSound != null && !source.isPlaying) {
            if (source.clip != walkSound) {
                source.clip = walkSound;
            }
            source.Play();
        }
    }

    /// <summary>
    /// Plays sound to the crawling component of Actor
    /// </summary>
    public void PlayCrawlSound()
    {
        StopMoveSound();
        if (crawlSource != null && crawlClip != null && !crawlSource.isPlaying)
        {
            crawlSource.clip = crawlClip;
            crawlSource.Play();
        }
    }

    /// <summary>
    /// Stops the move sound.
    /// </summary>
    public void StopMoveSound() {
        if (source != null && source.isPlaying) {
            source.Stop();
        }
    }

    /// <summary>
    /// Stops the crawl sound.
    /// </summary>
    public void StopCrawlSound()
    {
        if (crawlSource != null && crawlSource.isPlaying)
        {
            crawlSource.Stop();
        }
    }

    /// <summary>
    /// Stops the Actor in movement
    /// </summary>
	public void Halt() {
        SetMoveSpeed(0f);
    }

    /// <summary>
    /// Alias for Halt()
    /// </summary>
    public void Freeze() {
        Halt();
    }

    /// <summary>
    /// Changes the Actor's orientation to the opposite direction of current.
    /// </summary>
	public void Flip() {
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    /// <summary>
    /// Makes Actor jump, and also stops any running sound, and 
    /// plays jump sound.
    /// </summary>
	public virtual void Jump() {
        grounded = false;
        StopMoveSound();
        rigidbody2D.AddForce(new Vector2(0f, jumpForce));
        if (jumpSource != null && jumpSounds.Length > 0) {
            StopMoveSound();
            int option = Random.Range(0, jumpSounds.Length);
            jumpSource.PlayOneShot(jumpSounds[option]);
        }
        if (anim != null) {
            anim.SetBool("Ground", false);
        }
    }

    private void HandleEnterTunnel()
    {
        crawling = true;
    }

    private void HandleExitTunnel()
    {
        crawling = false;
        StopCrawlSound();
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
