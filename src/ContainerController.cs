/*
 * Container lid that reacts to actor collisions through IAlterable.Collide. A hit by Achim makes
 * it rattle: a quick tilt to 15°, a bounce back to 38.5°, a rattle sound and a cover collider
 * turned off for one second. The third such hit plays closeContainerConvo. A hit by Melissa closes
 * it: a fast tilt, then a bouncing rotation to 83°, after which platformTrigger is enabled. iTween
 * oncomplete names must match the private helper methods.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider2D))]
public class ContainerController : MonoBehaviour, IAlterable
{
    /// <summary>
    /// Disabled in Awake and enabled only once the container has closed.
    /// </summary>
    public BoxCollider2D platformTrigger;
    public AudioClip closingClip;
    public AudioClip rattleClip;
	public Conversation closeContainerConvo;

    private AudioSource source;
    private Collider2D coverCollider;

    /// <summary>
    /// Counts Achim's hits. It is compared for equality, so only the third hit requests the
    /// conversation.
    /// </summary>
    private int countCollision;

    void Awake()
    {

        if (platformTrigger == null)
        {
            Debug.LogError("No plattformTrigger found in P 3.1");
        }
        else
        {
            platformTrigger.enabled = false;
        }

        //Audio
        if (closingClip == null)
        {
            Debug.Log("No closing audio clip found on " + name);
        }

        if (rattleClip == null)
        {
            Debug.Log("No rattle audio clip found on " + name);
        }

		if(closeContainerConvo == null) 
		{
			Debug.Log("No close container conversation found on " + name);
		}

        source = GetComponent<AudioSource>();
        coverCollider = GetComponent<Collider2D>();
    }

    public void Collide(GameObject other)
    {
        Actor actor = other.GetComponent<Actor>();

        //Handle Achim's collision
        if (actor.actorName == Actor.Name.Achim)
        {
            iTween.RotateTo(this.gameObject, iTween.Hash("z", 15, "time", 0.2f, "easeType", "linear",
                "oncomplete", "ResetPosition"));

            // Turns the cover collider off for one second while the rattle plays.
            StartCoroutine(DisableCollider());

            //Audio
            if (source != null && rattleClip != null)
            {
                source.PlayOneShot(rattleClip, 2f);
            }
            countCollision++;

            // Later hits (count 4 and up) don't request the conversation again. Conversation
            // itself may also refuse a replay.
            if (countCollision == 3 && closeContainerConvo != null)
            {
                	closeContainerConvo.PlayConversation(Actor.Name.None);
            }
        }

        //Handle Melissa's collision
        if (actor.actorName == Actor.Name.Melissa)
        {
            iTween.RotateTo(this.gameObject, iTween.Hash("z", 15, "time", 0.02f, "easeType", "easeInQuint",
                "oncomplete", "CloseContainer"));

            //Audio
            if (source != null && closingClip != null)
            {
                source.PlayOneShot(closingClip, 2f);
            }

            if (this.gameObject.collider2D != null)
            {
                // Nothing on Melissa's path turns this collider back on.
                this.gameObject.collider2D.enabled = false;
            }

        }
    }

    //Helper func
    private void ResetPosition()
    {
        // Callback of Achim's tilt; bounces the lid to 38.5°.
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 38.5, "time", 0.4f, "easeType", "easeOutBounce"));
    }

    private void CloseContainer()
    {
        // Callback of Melissa's tilt; bounces the lid to its closed angle of 83°.
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 83, "time", 0.8f, "easetype", "easeOutBounce",
            "oncomplete", "HandleContainerClosed"));
    }

    private void HandleContainerClosed()
    {
        // The platform becomes usable only after the closing bounce finishes.
        platformTrigger.enabled = true;
    }

    private IEnumerator DisableCollider()
    {
        coverCollider.enabled = false;

        yield return new WaitForSeconds(1f);

        coverCollider.enabled = true;
    }
}
