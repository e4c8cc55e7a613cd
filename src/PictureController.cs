/*
 * Picture that drops money when an actor hits it. Collide disables its own collider, punches its
 * rotation, activates the money, plays a sound and stops the action-button hint; the punch's
 * oncomplete re-enables the collider. While the money is active, FixedUpdate checks a circle at
 * groundCheck against whatIsGround. On the first ground contact it enables the money's box
 * colliders and drops its reference to the money, which ends the checks.
 */
using UnityEngine;

public class PictureController : MonoBehaviour, IAlterable
{
    public GameObject money;

    public Transform groundCheck;

    public LayerMask whatIsGround;

    public AudioClip collideSound;

    public ActionButtonGuide actionButtonGuide;

    public float groundRadius = 0.2f;

    private bool grounded;
    private AudioSource source;
    private BoxCollider2D pictureCollider;

    void Awake()
    {
        // The implicit bool check uses Unity's object check, so a destroyed object also counts as missing.
        if (!money)
        {
            Debug.LogError("No money attached to the PictureController");
        }


        if (!groundCheck)
        {
            Debug.LogError("GroundCheck is not set in PictureController");
        }

        if (collideSound == null)
        {
            Debug.LogError("No collideSound found on PictureController script");
        }

        source = GetComponent<AudioSource>();
        if (source == null)
        {
            Debug.LogError("No AudioSource found in PictureController script");
        }

        pictureCollider = GetComponent<BoxCollider2D>();
        if (pictureCollider == null)
        {
            Debug.LogWarning("No collider found on Picture");
        }
    }

    void Start()
    {
        SetWhatIsGround(whatIsGround);
    }

    void FixedUpdate()
    {
        // money is cleared by ActivateCollider, so the check runs only until the money first
        // touches ground.
        if (money != null && money.activeSelf)
        {

            // A circle of groundRadius (0.2 by default) around groundCheck, tested against the
            // whatIsGround layers.
            grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);

            if (grounded)
            {
                ActivateCollider(true);
            }
        }

    }

    public void Collide(GameObject other)
    {
        // Stays off until the punch rotation completes and EnablePictureCollider runs, so hits in
        // between are ignored.
        pictureCollider.enabled = false;

        //Rotate up
        iTween.PunchRotation(gameObject, iTween.Hash("z", -40, "time", 2.0f, "oncomplete", "EnablePictureCollider"));

        //Activate money
        if (money != null)
        {

            money.SetActive(true);
        }

        //Play sound
        if (source != null && collideSound != null)
        {
            source.PlayOneShot(collideSound, 1f);
        }

        //Stop visual guides
        if (actionButtonGuide != null)
        {
            actionButtonGuide.StopHinting();
        }
    }


    /// <summary>
    /// Replaces the ground layer mask that FixedUpdate tests against.
    /// </summary>
    public void SetWhatIsGround(LayerMask whatIsGround)
    {
        this.whatIsGround = whatIsGround;

    }

    public void ActivateCollider(bool active)
    {
        // Applies the flag to every BoxCollider2D on the money.
        BoxCollider2D[] c = money.GetComponents<BoxCollider2D>();

        foreach (BoxCollider2D col in c)
        {
            col.enabled = active;
        }

        // Dropping the reference makes this a one-time switch and ends the ground checks in
        // FixedUpdate.
        money = null;
    }

    /// <summary>
    /// Called by name as the punch rotation's oncomplete.
    /// </summary>
    public void EnablePictureCollider()
    {
        pictureCollider.enabled = true;
    }

    void OnDestroy()
    {
        if (source != null)
        {
            // Stops playback and clears the clip before removing the AudioSource component during
            // teardown.
            source.Stop();
            source.clip = null;
            Destroy(source);
        }
    }
}
