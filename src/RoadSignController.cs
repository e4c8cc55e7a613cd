/*
 * Road sign that an actor can either push over or just bump. Collide disables the sign's collider
 * and then reads the actor's DefaultMovementController. An actor facing left hides the pre-drop
 * hint, plays the push sound and rotates the sign to 87°; afterwards the sand's collider is
 * disabled and conversationAfterDrop plays. In every other case the hit sound plays and the sign
 * punch-rotates, then its collider is re-enabled. Both follow-ups are reached by name through
 * iTween oncomplete.
 */
using UnityEngine;

public class RoadSignController : MonoBehaviour, IAlterable
{
    public GameObject sand;

    public GameObject conversationBeforeDrop;
    public Conversation conversationAfterDrop;

    public AudioClip hitSign;
    public AudioClip pushSign;

    private AudioSource source;
    private BoxCollider2D signCollider;

    void Awake()
    {
        source = GetComponent<AudioSource>();

        if (source == null)
        {
            Debug.LogWarning("No AudioSource found on road sign");
        }


        if (pushSign == null)
        {
            Debug.LogWarning("No push sound found on road sign");
        }

        if (hitSign == null)
        {
            Debug.LogWarning("No hit sound found on road sign");
        }

        signCollider = GetComponent<BoxCollider2D>();
        if (signCollider == null)
        {
            Debug.Log("No signCollider found on road sign");
        }

    }



    public void Collide(GameObject other)
    {
        // Disabled on both paths; only the bounce path enables it again, so a dropped sign takes
        // no further hits.
        signCollider.enabled = false;

        DefaultMovementController controller = other.GetComponent<DefaultMovementController>();

        // Actors without a DefaultMovementController, or facing right, only bump the sign.
        if (controller != null && controller.facingRight == false)
        {
            //Stop hint if running
            if (conversationBeforeDrop != null && conversationBeforeDrop.gameObject.activeSelf)
            {
                conversationBeforeDrop.SetActive(false);
            }

            //Audio
            if (source != null && pushSign != null)
            {
                source.clip = pushSign;
                source.Play();
            }




            // No time is given, so iTween's default duration applies.
            iTween.RotateTo(this.gameObject, iTween.Hash("z", 87, "easeType", "easeOutBounce", "oncomplete", "HandleBoardDropComplete"));
        }
        else
        {
            //Audio
            if (source != null && hitSign != null)
            {
                source.clip = hitSign;
                source.Play();
            }

            iTween.PunchRotation(gameObject, iTween.Hash("z", -10, "time", 1, "oncomplete", "HandleBoardBounceComplete"));
        }
    }

    void HandleBoardBounceComplete()
    {
        signCollider.enabled = true;
    }

    void HandleBoardDropComplete()
    {
        // The sand's collider is switched off only after the sign has finished falling.
        sand.collider2D.enabled = false;
        if (conversationAfterDrop != null)
        {
            // Conversation.PlayConversation ignores this if it already played and is not
            // repeatable.
            conversationAfterDrop.PlayConversation();
        }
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
